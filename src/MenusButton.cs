/*
 * Holds a menu object and a button. PressedButton checks for a Back press and takes no action on
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenusButton : MonoBehaviour {
    [SerializeField]
    GameObject Menus;
    [SerializeField]
    Button myButton;

    void PressedButton()
    {
        if (Input.GetButtonDown("Back"))
        {

        }
    }

}
