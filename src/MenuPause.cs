/*
 * Runs the pause menu, which is shown on LevelManager's pause event and hidden on unpause. At
 * start a coroutine mutes master volume and loads saved SFX volume, music volume, resolution and
 * fullscreen into the controls and the screen. It then calls ChangeMasterVolumeAfterTime and hides
 * the menu. Each later showing selects the resume button, and each later hiding writes the
 * settings to PlayerPrefs. Resolution cycling and fullscreen toggling change the screen at once
 * and are stored on the next save.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuPause : MonoBehaviour
{
    [SerializeField]
    private Button resumeButton;

    [SerializeField]
    private Slider sfxSlider, musicSlider;
    [SerializeField]
    private TextMeshProUGUI resolutionText;
    [SerializeField]
    private GameObject onImage, offImage;

    private int resIndex;

    /// <summary>
    /// Each flag skips the first call of its callback. The first OnEnable is at scene load, and the
    /// first OnDisable is the hide at the end of InitCo, so neither selects a button nor saves.
    /// </summary>
    private bool firstTime = true;
    private bool firstTimeAux = true;

    private string[] resolutions = Constants.RESOLUTIONS;

    private void Awake()
    {
        LevelManager.GameOnPaused += LevelManager_GameOnPaused;
        LevelManager.GameUnPaused += LevelManager_GameUnPaused;
    }

    private void OnDestroy()
    {
        LevelManager.GameOnPaused -= LevelManager_GameOnPaused;
        LevelManager.GameUnPaused -= LevelManager_GameUnPaused;
    }

    private void Start()
    {
        StartCoroutine(InitCo());
    }

    private System.Collections.IEnumerator InitCo()
    {
        AudioManager ad = FindObjectOfType<AudioManager>();
        // Volume stays at 0 while the saved settings are applied on the following frames.
        ad.ChangeMasterVolume(0);

        yield return 0;

        SetPlayerPrefs();

        yield return 0;

        ad.ChangeMasterVolumeAfterTime(1, 0.3f);

        gameObject.SetActive(false);
    }

    private void LevelManager_GameOnPaused()
    {
        gameObject.SetActive(true);
    }
    private void LevelManager_GameUnPaused()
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
        if(firstTimeAux)
        {
            firstTimeAux = false;
        }
        else
        {
            SavePlayerPrefs();
        }
    }

    public void SelectWhenActive(Button button)
    {
        button.Select();
        button.OnSelect(null);
    }

    private void SetPlayerPrefs()
    {
        AudioManager ad = FindObjectOfType<AudioManager>();

        float volume = 0;

        volume = PlayerPrefs.GetFloat("SFXVol", 1);
        // The listener is added before the saved value is set. Setting a slider value fires the
        // listener only if the value changes, so the direct call after it covers the case where it
        // doesn't.
        sfxSlider.onValueChanged.AddListener(delegate {
            ad.ChangeSFXVolume(sfxSlider.value);
        });
        sfxSlider.value = volume;
        ad.ChangeSFXVolume(volume);

        volume = PlayerPrefs.GetFloat("MusicVol", 1);
        musicSlider.onValueChanged.AddListener(delegate {
            ad.ChangeMusicVolume(musicSlider.value);
        });
        musicSlider.value = volume;
        ad.ChangeMusicVolume(volume);


        int height;
        int width;

        // Falls back to the first entry. If the saved string is not in the list, resIndex keeps
        // its current value, which is 0 on a first run.
        string savedRes = PlayerPrefs.GetString("Resolution", resolutions[0]);

        for (int i = 0; i < resolutions.Length; i++)
        {
            if(resolutions[i].Equals(savedRes))
            {
                resIndex = i;
                break;
            }
        }

        // Entries are a width and a height separated by a space. "1920 1080" parses to 1920 and
        // 1080 and is shown as 1920x1080.
        string[] res = resolutions[resIndex].Split(' ');

        resolutionText.text = string.Format("{0}x{1}", res[0], res[1]);
        width = int.Parse(res[0]);
        height = int.Parse(res[1]);
        Screen.SetResolution(width, height, Screen.fullScreen);

        int isFullScreen = PlayerPrefs.GetInt("Fullscreen", 1);
        // Fullscreen is stored as 1 or 0, and a missing key counts as 1.
        Screen.fullScreen = isFullScreen == 1;
        onImage.SetActive(isFullScreen == 1);
        offImage.SetActive(isFullScreen == 0);
    }

    public void SavePlayerPrefs()
    {
        PlayerPrefs.SetInt("Fullscreen", Screen.fullScreen ? 1 : 0);
        PlayerPrefs.SetString("Resolution", resolutions[resIndex]);

        PlayerPrefs.SetFloat("SFXVol", sfxSlider.value);
        PlayerPrefs.SetFloat("MusicVol", musicSlider.value);
    }

    public void NextResolution()
    {
        // Wraps back to the first entry past the last one. With 3 entries, index 2 goes to 0.
        resIndex++;
        if (resIndex >= resolutions.Length)
        {
            resIndex = 0;
        }
        string[] res = resolutions[resIndex].Split(' ');
        resolutionText.text = string.Format("{0}x{1}", res[0], res[1]);
        Screen.SetResolution(int.Parse(res[0]), int.Parse(res[1]), Screen.fullScreen);
    }

    public void SwitchFullScreen()
    {
        // The old state is read before toggling, so the on image is shown exactly when the new
        // state is fullscreen.
        bool fullScreen = Screen.fullScreen;
        Screen.fullScreen = !Screen.fullScreen;
        onImage.SetActive(!fullScreen);
        offImage.SetActive(fullScreen);
    }

}
