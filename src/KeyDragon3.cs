/*
 * Hides this dragon-key icon in Awake and shows it when MenuAchiev3 raises setKey, which happens
 * when the player enters door 3 and slot 2's saved key is true.
 */
using UnityEngine;

public class KeyDragon3 : MonoBehaviour
{
    #region Atributos
    private Transform myGO;
    #endregion

    #region Metodos
    private void Awake(){
        myGO = GetComponent<Transform>();
        myGO.gameObject.SetActive(false);
        MenuAchiev3.setKey += Activate;
    }
    private void OnDestroy(){
        MenuAchiev3.setKey -= Activate;
    }
    private void Activate(){
        myGO.gameObject.SetActive(true);
    }
    #endregion
}
