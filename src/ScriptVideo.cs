using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// Intro video: plays only when the manager's index is 0, with the game paused and audio and
/// overlay hidden.
/// </summary>
public class ScriptVideo : MonoBehaviour
{
    private GameManager GM;
    private Menu M;
    private Canvas myCanvas, myCanvas2;
    private VideoPlayer myVideo;
    private GameObject myGO;
    private byte index;

    void Awake()
    {
        M = GameObject.FindGameObjectWithTag("MenuManager").GetComponent<Menu>();
        myGO = FindObjectOfType<AudioManager>().gameObject;
        myCanvas2 = GameObject.FindGameObjectWithTag("DeathAlpha").GetComponent<Canvas>();
        myVideo = GetComponent<VideoPlayer>();
        myCanvas = GetComponentInParent<Canvas>();
        GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>(); 
        index = GM.Getindex();
        // Any nonzero index skips the video and restores the canvas and audio at once.
        if(index != 0){
            VideoOff();
        }
        else{
            M.ToPause(); 
            myCanvas2.gameObject.SetActive(false);
            myGO.SetActive(false);
            // Handles the video ending on its own; a button press goes through VideoStop instead.
            myVideo.loopPointReached += OnMovieFinished; 
        }
    }

    void Update()
    {
        // Any of these four buttons skips the video.
        if(Input.GetButtonDown("Start") || Input.GetButtonDown("Submit") || Input.GetButtonDown("Jump") || Input.GetButtonDown("Cancel")){
            VideoStop();
        }
    }

    void VideoOff(){
        myCanvas.gameObject.SetActive(false);
        myCanvas2.gameObject.SetActive(true);
        myGO.SetActive(true);
    }

    void VideoStop(){
        myVideo.Stop();
        VideoOff();
        M.ToGame();
    }

    void OnMovieFinished(VideoPlayer player)
    {
        player.Stop();
        VideoOff();
        M.ToGame();
    }
}
