/*
 * Hides this dragon-key icon in Awake and shows it when MenuAchiev1 raises setKey, which happens
 * when the player enters door 1 and slot 0's saved key is true.
 */
using UnityEngine;

public class KeyDragon1 : MonoBehaviour
{
    #region Atributos
    private Transform myGO;
    #endregion

    #region Metodos
    private void Awake(){
        myGO = GetComponent<Transform>();
        myGO.gameObject.SetActive(false);
        MenuAchiev1.setKey += Activate;
    }
    private void OnDestroy(){
        MenuAchiev1.setKey -= Activate;
    }
    private void Activate(){
        myGO.gameObject.SetActive(true);
    }
    #endregion
}
