/*
 * Shows the life count in a UI Text, updated by the level manager's changeLifes and ResetLifes
 * delegates.
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeCount : MonoBehaviour
{
	private Text myText;

	void Awake()
	{
		myText = GetComponent<Text>();
		LevelManager.changeLifes += NumberLifes;
		LevelManager.ResetLifes += Reset;
	}

	void OnDestroy()
	{
		LevelManager.changeLifes -= NumberLifes;
		LevelManager.ResetLifes -= Reset;
	}

	void NumberLifes(int lifes)
	{
		// The format pads to two digits after a space, so 3 lives show as " x 03".
		myText.text = " x" + lifes.ToString(" #00");
    }

    void Reset(byte life)
    {
        if(life >= 10)
            myText.text = " x " + life;
        else
            myText.text = " x 0" + life;
    }
}
