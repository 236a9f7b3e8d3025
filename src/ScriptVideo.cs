/*
 * Plays an intro video only when GameManager's level is 0, pausing the game through Menu and
 * hiding the HUD canvas and the AudioManager object while it runs. Otherwise it hides its own
 * canvas at once. Finishing or skipping the video restores them and resumes play through
 * Menu.ToGame.
 */
using UnityEngine;
using UnityEngine.Video;

public class ScriptVideo : MonoBehaviour
{
    private GameManager GM;
    private Menu M;
    private Canvas myCanvas, hudCanvas;
    private VideoPlayer myVideo;
    private GameObject audioManagerGO;
    private byte index;

    void Awake()
    {
        M = GameObject.FindGameObjectWithTag("MenuManager").GetComponent<Menu>();
        audioManagerGO = FindObjectOfType<AudioManager>().gameObject;
        hudCanvas = GameObject.FindGameObjectWithTag("DeathAlpha").GetComponent<Canvas>();
        myVideo = GetComponent<VideoPlayer>();
        myCanvas = GetComponentInParent<Canvas>();
        GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>(); 
        // GameManager's level is the door picked this session or, before any pick, the saved
        // index.
        index = GM.GetLevel();
        if(index != 0){
            VideoOff();
        }
        else{
            // ToPause raises GameOnPaused, so the pause listeners also react when the video
            // starts.
            M.ToPause(); 
            hudCanvas.gameObject.SetActive(false);
            audioManagerGO.SetActive(false);
            myVideo.loopPointReached += OnMovieFinished; 
        }
    }

    void Update()
    {
        // Any of these four buttons skips the video with the same cleanup as reaching its end.
        if(Input.GetButtonDown("Start") || Input.GetButtonDown("Submit") || Input.GetButtonDown("Jump") || Input.GetButtonDown("Cancel")){
            VideoStop();
        }
    }

    void VideoOff(){
        myCanvas.gameObject.SetActive(false);
        hudCanvas.gameObject.SetActive(true);
        audioManagerGO.SetActive(true);
    }

    void VideoStop(){
        myVideo.Stop();
        VideoOff();
        M.ToGame();
    }

    /// <summary>
    /// The VideoPlayer calls this when playback reaches its end.
    /// </summary>
    void OnMovieFinished(VideoPlayer player)
    {
        player.Stop();
        VideoOff();
        M.ToGame();
    }
}
