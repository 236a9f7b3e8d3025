/*
 * Selects this object's button whenever LevelManager raises GameOverActivate, so navigation starts
 * on it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectGO : MonoBehaviour {


    Button myButton;

	// Use this for initialization
	void Awake ()
    {
        myButton = GetComponent<Button>();
        LevelManager.GameOverActivate += Selec;
	}

    private void OnDestroy()
    {
        LevelManager.GameOverActivate -= Selec;
    }

    void Selec()
    {
        myButton.Select();
    }
    
}
