using UnityEngine;

/// <summary>
/// Its Start and Update are empty, so attaching it to an object has no effect.
/// </summary>
public class TimerPlay : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
