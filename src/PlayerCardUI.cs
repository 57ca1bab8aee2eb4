using UnityEngine;

public class PlayerCardUI : MonoBehaviour
{
    public int playerNumber;
    // Start is called before the first frame update
    void Start()
    {
        // Removes cards whose player number is above the player count chosen in the menu.
        if(PlayerPrefs.GetInt("UIcardAmount") < playerNumber)
        {
            Destroy(this.gameObject);
        }
    }
}
