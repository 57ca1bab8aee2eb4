/*
 * Lets a player step through colours and animation sets, previewing each choice on an Image sprite
 * and an Animator, and stores it in PlayerPrefs only when Save is called. The Plus and Negative
 * methods wrap around their arrays and end by calling Set to refresh the preview.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelection : MonoBehaviour
{
    public Sprite[] colors; 
    public GameObject color;
    public GameObject anim;
    public int colour;
    public int animatium;
    public string PlayerPrefAnimation;
    public string PlayerPrefColor;
    public animObj[] animations = new animObj[10];
    [System.Serializable]
    public struct animObj{
         public RuntimeAnimatorController red;
         public RuntimeAnimatorController blue;
         public RuntimeAnimatorController yellow;
         public RuntimeAnimatorController pink;
    }
    public void Start(){
        colour = PlayerPrefs.GetInt(PlayerPrefColor);
         animatium = PlayerPrefs.GetInt(PlayerPrefAnimation);
        // colors must have an entry for every saved colour code, since the code indexes it
        // directly.
        color.GetComponent<Image>().sprite = colors[colour];
         Set();
    }
    public void PlusColor()
    {
        // Wraps at the ends; e.g. with four sprites, colour 3 goes to 0. Codes above 3 show a
        // sprite but leave the Animator unchanged in Set.
        if(colour == colors.Length-1){
            colour=0;
        }else{
            colour++;
        }
        color.GetComponent<Image>().sprite = colors[colour];
        Set(); 
    }
    public void NegativeColor()
    {
        if(colour == 0){
            colour=colors.Length-1;
        }else{
            colour--;
        }
        color.GetComponent<Image>().sprite = colors[colour];
        Set();    
    }
    public void PlusAnim()
    {
        if(animatium == animations.Length-1){
            animatium=0;
        }else{
            animatium++;
        }
        Set();    
    }
    public void NegativeAnim()
    {
        if(animatium == 0){
            // With the default 10 entries, stepping back from 0 lands on 9.
            animatium=animations.Length-1;
        }else{
            animatium--;
        }
        Set();    
    }
    void Set()
    {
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
    public void Save()
    {
        // Writes to the keys named in the inspector; MinotroScript and PlayerInTheCard read the
        // choice back when given the same key names.
        PlayerPrefs.SetInt(PlayerPrefColor, colour);
         PlayerPrefs.SetInt(PlayerPrefAnimation, animatium);
    }
}
