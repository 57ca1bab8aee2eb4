/*
 * Shows a player's saved look on a card: Start reads the colour code and animation index from
 * PlayerPrefs under keys set in the inspector, then Set puts the matching controller on the
 * Animator of the anim object.
 */
using UnityEngine;

public class PlayerInTheCard : MonoBehaviour
{
    public int colour;
    public int animatium;
    public GameObject anim;
    /// <summary>
    /// animatium indexes this array directly, so a saved index must be below its length, 10 by
    /// default.
    /// </summary>
    public animObj[] animations = new animObj[10];
    [System.Serializable]
    public struct animObj{
         public RuntimeAnimatorController red;
         public RuntimeAnimatorController blue;
         public RuntimeAnimatorController yellow;
         public RuntimeAnimatorController pink;
    }
    public string PlayerPrefAnimation;
    public string PlayerPrefColor;
    // Start is called before the first frame update
    void Start()
    {
        // A missing key reads as 0, so an unsaved player shows red with the first animation set.
        colour = PlayerPrefs.GetInt(PlayerPrefColor);
         animatium = PlayerPrefs.GetInt(PlayerPrefAnimation);
         Set();
    }

    void Set()
    {
        // Uses the same colour order as MinotroScript: red, yellow, blue, pink. Other values
        // leave the controller as it is.
        switch (colour)
        {
            case 0:
                anim.GetComponent<Animator>().runtimeAnimatorController = animations[animatium].red;
                break;
            case 1:
                anim.GetComponent<Animator>().runtimeAnimatorController = animations[animatium].yellow;
                break;
            case 2:
                anim.GetComponent<Animator>().runtimeAnimatorController = animations[animatium].blue;
                break;
            case 3:
                anim.GetComponent<Animator>().runtimeAnimatorController = animations[animatium].pink;
                break;
        }
    }
}
