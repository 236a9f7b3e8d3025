/*
 * Selects this object's Button whenever Menu raises GameOnPaused, so keyboard or controller
 * navigation starts on it when the menu opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelecButton : MonoBehaviour
{
    Button myButton;
    void Awake()
    {
        myButton = GetComponent<Button>();
        Menu.GameOnPaused += Selec;
    }
    private void OnDestroy()
    {
        Menu.GameOnPaused -= Selec;
    }
    
    void Selec()
    {
        myButton.Select();
    }
}
