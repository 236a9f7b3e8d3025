/*
 * Starts loading the Level1 scene asynchronously when its button handler is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NewGame : MonoBehaviour {

    public void ButtonNewLevel()
    {
        SceneManager.LoadSceneAsync("Level1");
    }
}
