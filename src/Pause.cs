/*
 * Pause panel that appears on GameOnPaused and hides on GameUnPaused. When the scene starts it
 * restores audio volumes, screen resolution and fullscreen from PlayerPrefs, and it writes them
 * back each time the panel closes. The button methods cycle the resolution list and toggle
 * fullscreen, and the slider values are read at save time.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class Pause : MonoBehaviour
{
    [SerializeField] private Button resumeButton;
    [SerializeField] private Slider sfxSlider;
    [SerializeField] private Slider musicSlider;
    [SerializeField] private TextMeshProUGUI resolutionText;
    [SerializeField] private GameObject onImage;
    [SerializeField] private GameObject offImage;

    /// <summary>
    /// Position in the resolutions list; it stays 0 when the saved resolution is not in the list.
    /// </summary>
    private int resIndex;
    /// <summary>
    /// These flags skip the first OnEnable and the first OnDisable, which come from the object
    /// starting active and Start hiding it. This keeps the resume button from being selected at
    /// scene load and stops default slider values from overwriting the prefs before they are
    /// loaded.
    /// </summary>
    private bool firstTime = true;
    private bool firstTimeAux = true;

    private string[] resolutions = Constants.RESOLUTIONS;
    private void Awake()
    {
        Menu.GameOnPaused += Menu_GameOnPaused;
        Menu.GameUnPaused += Menu_GameUnPaused;
    }

    private void OnDestroy()
    {
        Menu.GameOnPaused -= Menu_GameOnPaused;
        Menu.GameUnPaused -= Menu_GameUnPaused;
    }

    private void Start()
    {
        // Hiding here triggers OnDisable, and the rest of Start still runs on the now inactive
        // object.
        gameObject.SetActive(false);
        SetPlayerPrefs();
    }

    private void Menu_GameOnPaused()
    {
        gameObject.SetActive(true);
    }

    private void Menu_GameUnPaused()
    {
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        if (firstTime)
        {
            firstTime = false;
        }
        else
        {
            SelectWhenActive(resumeButton);
        }
    }

    private void OnDisable()
    {
        if (firstTimeAux) {firstTimeAux = false;}
        else {SavePlayerPrefs();}
    }

    public void SelectWhenActive(Button button)
    {
        button.Select();
        // OnSelect runs the button's selected-state transition directly, in addition to Select
        // making it the current selection.
        button.OnSelect(null);
    }

    #region PlayerPrefs
    private void SetPlayerPrefs()
    {
        AudioManager am = FindObjectOfType<AudioManager>();

        float volume = 0f;

        volume = PlayerPrefs.GetFloat("SFXVol", 1f);
        sfxSlider.value = volume;
        // Unity's null test on the component lets the prefs still load in scenes without an
        // AudioManager.
        if (am)
        {
            am.ChangeSFXVolume(volume);
        }

        volume = PlayerPrefs.GetFloat("MusicVol", 1f);
        musicSlider.value = volume;
        if (am)
        {
            am.ChangeMusicVolume(volume);
        }

        string resActual = PlayerPrefs.GetString("Resolution", resolutions[0]);
        for (int i = 0; i < resolutions.Length; i++)
        {
            if (resolutions[i].Equals(resActual))
            {
                resIndex = i;
                break;
            }
        }

        // Entries must be two integers separated by a space, such as "1280 720", which shows as
        // "1280x720".
        string[] resVar = resolutions[resIndex].Split(' ');
        resolutionText.text = string.Format("{0}x{1}", resVar[0], resVar[1]);
        Screen.SetResolution(int.Parse(resVar[0]), int.Parse(resVar[1]), Screen.fullScreen);

        int num = PlayerPrefs.GetInt("Fullscreen", 1);
        // A stored 1 means fullscreen, and 1 is the default when the key is missing; only 0 shows
        // the off image.
        Screen.fullScreen = (num == 1);
        onImage.SetActive((num == 1));
        offImage.SetActive((num == 0));
    }
    public void SavePlayerPrefs()
    {
        PlayerPrefs.SetInt("Fullscreen", ((Screen.fullScreen) ? 1 : 0));
        PlayerPrefs.SetString("Resolution", resolutions[resIndex]);
        PlayerPrefs.SetFloat("SFXVol", sfxSlider.value);
        PlayerPrefs.SetFloat("MusicVol", musicSlider.value);
    }
    #endregion

    #region ButtonList
    public void NextResolution()
    {
        ++resIndex;
        // Wraps back to the first entry after the last, so with three entries index 2 moves to 0.
        if (resIndex >= resolutions.Length) { resIndex = 0; }
        string[] resVar = resolutions[resIndex].Split(' ');
        resolutionText.text = string.Format("{0}x{1}", resVar[0], resVar[1]);
        Screen.SetResolution(int.Parse(resVar[0]), int.Parse(resVar[1]), Screen.fullScreen);
    }
    public void SwitchFullScreen()
    {
        // The old state is read first, so leaving fullscreen hides onImage and shows offImage.
        bool fullScreen = Screen.fullScreen;

        Screen.fullScreen = !Screen.fullScreen;
        onImage.SetActive(!fullScreen);
        offImage.SetActive(fullScreen);
    }
    #endregion
}
