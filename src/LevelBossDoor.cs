/*
 * On player contact, checks whether all three dragon keys are saved as collected in GameManager
 * and logs which outcome applies.
 */
using UnityEngine;

public class LevelBossDoor : MonoBehaviour
{
    #region Atributos
    private GameManager GM;
    [SerializeField][Tooltip("Player's tag")] private string playerTag = "Player";
    #endregion

    #region Metodos
    private void Awake(){
        GM = FindObjectOfType<GameManager>();
    }

    private void OnTriggerEnter(Collider other) {
        if(other.tag.Equals(playerTag)){
            if(ComprobationKeys()){
                Debug.Log("Animacion");
            }
            else{
                Debug.Log("No pasa nada");
            }
        }
    }

    /// <summary>
    /// Walks slots 0 to 2 and stops at the first missing key, so with keys true, false, true it
    /// returns false after checking slot 1.
    /// </summary>
    private bool ComprobationKeys(){
        bool allKeys = true;
        for(byte i = 0; i < 3; i++){
            if(GM.GetDragonKeys(i)){
                continue;
            }
            else{
                allKeys = false;
                break;
            }
        }
        return allKeys;
    }
    #endregion
}
