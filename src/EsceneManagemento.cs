/*
 * Moves between scenes whose names are set in the inspector, quits the application, and shows or
 * hides an exit panel. Update polls the escape key each frame and, depending on two flags, either
 * loads the menu scene or opens the exit panel; both happen when both flags are set. The Plays
 * methods pick a player-count scene and store per-player flags and a card count in PlayerPrefs for
 * the next scene to read.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class EsceneManagemento : MonoBehaviour
{
    public string Play;
    public string Options;
    public string Menu;
    public string Store;
    public bool escToExitMenu;
    public bool escToExitGame;
    public GameObject canvasExit;

    public string players1;
    public string players2;
    public string players3;
    public string players4;
    public string game;
    public int number;

    void Update()
    {
        if(escToExitMenu)
        {
            // GetKey is true on every frame the key is held, not just the first, so the action
            // repeats while escape stays down.
            if(Input.GetKey("escape"))
            {
                esceneMenu();
            }
        }
        if(escToExitGame)
        {
            if(Input.GetKey("escape"))
            {
                ExitCanvas();
            }
        }
    }

    public void escenePlay()
    {
        SceneManager.LoadScene(Play);
    }

    public void esceneOptions()
    {
        SceneManager.LoadScene(Options);
    }    
    public void esceneMenu()
    {
        SceneManager.LoadScene(Menu);
    }    
    public void ExitGame()
    {
        Application.Quit();    
    }
    public void StoreGame()
    {
        SceneManager.LoadScene(Store);
    }
    public void CloseExitCanvas()
    {
        canvasExit.SetActive(false);
    }
    /// <summary>
    /// Only shows the panel; CloseExitCanvas hides it again and ExitGame is what quits.
    /// </summary>
    public void ExitCanvas()
    {
        canvasExit.SetActive(true);
    }
    /// <summary>
    /// The play1..play4 flags are read as player names by MinotroScript: 1 destroys that player at
    /// start, 0 keeps it. UIcardAmount sets how many player cards stay visible.
    /// </summary>
    public void Plays1()
    {
        // LoadScene finishes on the next frame, so the PlayerPrefs writes below still land before
        // the new scene's Start methods read them.
        SceneManager.LoadScene(players1);
        PlayerPrefs.SetInt("play1", 0);
        PlayerPrefs.SetInt("play2", 1);
        PlayerPrefs.SetInt("play3", 1);
        PlayerPrefs.SetInt("play4", 1);
        PlayerPrefs.SetInt("UIcardAmount", 1);
    }  
    public void Plays2()
    {
        SceneManager.LoadScene(players2);
        PlayerPrefs.SetInt("play1", 0);
        PlayerPrefs.SetInt("play2", 0);
        PlayerPrefs.SetInt("play3", 1);
        PlayerPrefs.SetInt("play4", 1);
        PlayerPrefs.SetInt("UIcardAmount", 2);
    }  
    public void Plays3()
    {
        SceneManager.LoadScene(players3);
        PlayerPrefs.SetInt("play1", 0);
        PlayerPrefs.SetInt("play2", 0);
        PlayerPrefs.SetInt("play3", 0);
        PlayerPrefs.SetInt("play4", 1);
        PlayerPrefs.SetInt("UIcardAmount", 3);
    }  
    public void Plays4()
    {
        SceneManager.LoadScene(players4);
        PlayerPrefs.SetInt("play1", 0);
        PlayerPrefs.SetInt("play2", 0);
        PlayerPrefs.SetInt("play3", 0);
        PlayerPrefs.SetInt("play4", 0);
        PlayerPrefs.SetInt("UIcardAmount", 4);
    }  
    public void EnterGame()
    {
        SceneManager.LoadScene(game);
    }
}
