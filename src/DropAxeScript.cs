/*
 * Swaps which axe is visible by showing the renderer of the object named axe_ref and hiding the
 * one named axe.
 */
using UnityEngine;

public class DropAxeScript : MonoBehaviour {

    GameObject Axe;

    private void Awake()
    {
        
    }

    void DropAxe()
    {
        Axe = GameObject.Find("axe_ref");
        Axe.GetComponent<Renderer>().enabled = true;
        Axe = GameObject.Find("axe");
        Axe.GetComponent<Renderer>().enabled = false;
    }
}
