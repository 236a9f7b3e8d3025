/*
 * Selects this object's button whenever LevelManager raises GameOnPaused, so menu navigation
 * starts on it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelecPause : MonoBehaviour
{

    Button myButton;

    // Use this for initialization
    void Awake()
    {
        myButton = GetComponent<Button>();
        LevelManager.GameOnPaused += Selec;
    }

    private void OnDestroy()
    {
        LevelManager.GameOnPaused -= Selec;
    }

    void Selec()
    {
        myButton.Select();
    }
}
