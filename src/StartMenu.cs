/*
 * Reads a level index from the object tagged GameManager during Awake. Then, in Start, it begins
 * loading the scene with that build index asynchronously.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class StartMenu : MonoBehaviour {

    GameManager GM;

    [SerializeField]
    Image BarraCarga;

    [SerializeField]
    Text Horizontal;

    byte level;

    private void Awake()
    {
        GM= GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        level = GM.GetLevel();
    }

    void Start()
    {
        SceneManager.LoadSceneAsync(level);
    }
}
