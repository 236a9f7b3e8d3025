/*
 * Stays hidden until LevelManager sends a time string, then shows it in the child Text; a level
 * reset hides it again until the next update.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour 
{
	Text myText;

	void Awake () 
	{
		myText = GetComponentInChildren<Text>();
		gameObject.SetActive(false);
		LevelManager.ChangeTime+=RefreshTimer;
        LevelManager.ResetLevel += Reset;
	}

    void OnDestroy()
    {
        LevelManager.ChangeTime -= RefreshTimer;
        LevelManager.ResetLevel -= Reset;
    }
    void RefreshTimer(string time)
	{
		gameObject.SetActive(true);
		myText.text=time;
	}

	void Reset()
	{
		gameObject.SetActive(false);
	}
}
