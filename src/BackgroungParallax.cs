using UnityEngine;
using UnityEngine.SceneManagement;
public class BackgroungParallax : MonoBehaviour
{
    public float velocity;

    public float TopMargin;
    public float DownMargin;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Moves down by velocity/1000 units every frame, so the speed depends on frame rate; x is
        // always forced to 0.
        transform.position = new Vector2(0,transform.position.y - velocity/1000);
        if(transform.position.y < DownMargin){
            transform.position = new Vector2(0,TopMargin);
        }
    }
}
