/*
 * Loads a scene by name. The keys "last", "this" and "next" are turned into the saved last level
 * or the current manager's levels. An ad is requested for names containing "lv", for "last", for
 * "this" and for the menu scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelLoader : MonoBehaviour
{
    public void LoadLevel(string name)
    {
        // This check runs before the keys are resolved, so "next" requests no ad, whatever level
        // it resolves to.
        if (name.Contains("lv"))
        {
            SDKManager.GetInstance().AdShowRequest_Unity(3, 1);
        }
        if (name == "last")
        {
            SDKManager.GetInstance().AdShowRequest_Unity(3, 1);
            name = PlayerPrefs.GetString("last", "lv1");
        }

        if (name == "this")
        {
            SDKManager.GetInstance().AdShowRequest_Unity(3, 1);
            name = FindObjectOfType<GameManager>().thisLevel;
        }

        if (name == "next")
        {
            name = FindObjectOfType<GameManager>().nextLevel;
        }

        if(name == "Levels" || name == "Settings" || name == "MainMenu")
        {
            SDKManager.GetInstance().AdShowRequest_Unity(3, 1);
        }
        SceneManager.LoadScene(name);
    }
}
