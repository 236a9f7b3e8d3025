/*
 * Door trigger for level 1. Entering shows the panel tagged Level1 and raises setIndex with 1 so
 * the achievement menu fills it, and leaving raises Reset and hides the panel. Pressing Action
 * while inside raises IndexNum with 1 for GameManager, then loads the Loading scene
 * asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level1Door : MonoBehaviour
{
    #region Atributos
    private Transform StatsLevel;
    public static ByteDelegate IndexNum;
    public static ByteDelegate setIndex;
    public static StandardDelegate Reset;
    private byte index = 1;
    [SerializeField][Tooltip ("Player's tag")]private string playerTag = "Player";
    #endregion
    
    #region Metodos
    private void Awake(){
        StatsLevel = GameObject.FindGameObjectWithTag("Level1").GetComponent<Transform>();
    }

    private void Start(){
        StatsLevel.gameObject.SetActive(false);
    }
    private void OnTriggerEnter(Collider other) {
        if(other.tag.Equals(playerTag)){
            StatsLevel.gameObject.SetActive(true);
            setIndex(index);
        }
    }
    private void OnTriggerExit(Collider other) {
        if(other.tag.Equals(playerTag)){
            Reset();
            StatsLevel.gameObject.SetActive(false);
        }
    }

    private void OnTriggerStay(Collider other) {
        if(other.tag.Equals(playerTag) && Input.GetButtonDown("Action")){
            // IndexNum is raised before the load starts, so GameManager, which persists across
            // scenes, already holds the chosen level when the next scene reads it.
            IndexNum(index);
            SceneManager.LoadSceneAsync("Loading");
        }
    }
    #endregion
}
