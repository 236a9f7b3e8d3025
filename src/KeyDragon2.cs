/*
 * Hides this dragon-key icon in Awake and shows it when MenuAchiev2 raises setKey, which happens
 * when the player enters door 2 and slot 1's saved key is true.
 */
using UnityEngine;

public class KeyDragon2 : MonoBehaviour
{   
    #region Atributos
    private Transform myGO;
    #endregion

    #region Metodos
    private void Awake(){
        myGO = GetComponent<Transform>();
        myGO.gameObject.SetActive(false);
        MenuAchiev2.setKey += Activate;
    }
    private void OnDestroy(){
        MenuAchiev2.setKey -= Activate;
    }
    private void Activate(){
        myGO.gameObject.SetActive(true);
    }
    #endregion
}
