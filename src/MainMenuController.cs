/*
 * Drives the main menu. An intro fades company logos in and out, then fades a black panel away to
 * reveal the press-start prompt and switches to menu music. The menu's buttons handle new game,
 * continue, fullscreen, resolution and exit. Saved volume, resolution and fullscreen choices are
 * read from PlayerPrefs during the intro and written back by SavePlayerPrefs. New game and
 * continue fade the panel back to black before loading the level selection scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across scene loads; IntroCo clears it, and later intros skip
    /// the logos and use a one-second panel fade.
    /// </summary>
    private static bool playLogos = true;

    [SerializeField] private Game current;

    [Header("Logos")]
    [SerializeField] private Image[] logosScreens;
    [SerializeField] private float logosFadeDuration = 1;
    [SerializeField] private float timeBetweenLogos = 1;

    [Header("Menu intro")]
    [Space(2)]
    [SerializeField] private Image blackPanel;
    [SerializeField] private GameObject pressStartObject;
    [SerializeField] private float titleFadeInDuration = 1;
    [SerializeField] private float fadeOutDuration = 1;

    [Header("Menus")]
    [Space(2)]
    [SerializeField] private GameObject mainMenu;

    [Header("Music")]
    [Space(2)]
    [SerializeField] private AudioManager audioManager;
    [SerializeField] private AudioClip introMusic;
    [SerializeField] private AudioClip menuMusic;
    [SerializeField] private AudioClip backgroundSFX;

    [Header("Other")]
    [Space(2)]
    [SerializeField] private TextMeshProUGUI resolutionText;
    [SerializeField] private GameObject onImage;
    [SerializeField] private GameObject offImage;
    [SerializeField] private Button newGameButton;
    [SerializeField] private Button continueButton;
    [SerializeField] private Button optionsButton;
    [SerializeField] private Slider sfxSlider;
    [SerializeField] private Slider musicSlider;


    /// <summary>
    /// Each entry holds a width and a height separated by a space; the resolution methods split and
    /// parse them.
    /// </summary>
    private string[] resolutions = Constants.RESOLUTIONS;
    private int resIndex = 0;

    void Start()
    {
        StartCoroutine(IntroCo());
        // This runs before IntroCo has read the saved resolution, so the first entry shows until
        // SetPlayerPrefs updates the label.
        string[] res = resolutions[resIndex].Split(' ');
        resolutionText.text = string.Format("{0}x{1}", res[0], res[1]);

        // Continue is enabled only when SaveLoad.Load returns a save.
        if (SaveLoad.Load() == null) SetContinueActive(false);
        else SetContinueActive(true);
    }

    private void SetPlayerPrefs()
    {
        AudioManager audiomanager = FindObjectOfType<AudioManager>();
        float value = 0;
        value = PlayerPrefs.GetFloat("SFXVol", 1);
        sfxSlider.value = value;
        audiomanager.ChangeSFXVolume(value);

        value = PlayerPrefs.GetFloat("MusicVol", 1);
        musicSlider.value = value;
        audiomanager.ChangeMusicVolume(value);

        // The saved string is matched exactly against the list; with no match, resIndex keeps its
        // current value.
        string savedRes = PlayerPrefs.GetString("Resolution", resolutions[0]);
        for (int i = 0; i < resolutions.Length; i++)
        {
            if (resolutions[i].Equals(savedRes))
            {
                resIndex = i;
                break;
            }
        }
        string[] res = resolutions[resIndex].Split(' ');
        resolutionText.text = string.Format("{0}x{1}", res[0], res[1]);
        Screen.SetResolution(int.Parse(res[0]), int.Parse(res[1]), Screen.fullScreen);

        // Fullscreen defaults to on (1) when nothing was saved, and the on and off images mirror
        // the flag.
        int fullscreen = PlayerPrefs.GetInt("Fullscreen", 1);
        Screen.fullScreen = fullscreen == 1;
        onImage.SetActive(fullscreen == 1);
        offImage.SetActive(fullscreen == 0);
    }

    IEnumerator IntroCo()
    {
        var ad = FindObjectOfType<AudioManager>();
        // Master volume stays muted for about a second while saved settings are applied, then goes
        // back to full.
        ad.ChangeMasterVolume(0);
        yield return new WaitForSeconds(0.5f);
        SetPlayerPrefs();
        yield return new WaitForSeconds(0.5f);
        ad.ChangeMasterVolume(1);

        float timeCounter = 0;
        bool skip = false;

        if (playLogos)
        {
            audioManager.PlayMusicClip(introMusic, false);
            logosScreens[0].color = new Color(1, 1, 1, 0);

            yield return new WaitForSeconds(1f);

            for (int i = 0; i < logosScreens.Length && !skip; i++)
            {
                timeCounter = 0;
                // Each logo fades in over logosFadeDuration, holds for timeBetweenLogos, then
                // fades out. Pressing Start, Submit, Jump or Cancel sets skip, which ends every
                // remaining loop and the outer for loop.
                while (logosScreens[i].color.a < 1 && !skip)
                {
                    timeCounter += Time.deltaTime;
                    // Alpha is elapsed time over the duration. With a duration of 1, 0.25 seconds
                    // gives alpha 0.25, and the loop ends once alpha reaches 1.
                    logosScreens[i].color = new Color(1, 1, 1, timeCounter / logosFadeDuration);
                    yield return 0;

                    if (Input.GetButtonDown("Start") || Input.GetButtonDown("Submit") || Input.GetButtonDown("Jump") ||
                        Input.GetButtonDown("Cancel")) { skip = true; break; }
                }

                float counter = 0;
                if (!skip)
                {
                    while (counter < timeBetweenLogos && !skip)
                    {
                        if (Input.GetButtonDown("Start") || Input.GetButtonDown("Submit") || Input.GetButtonDown("Jump") ||
                        Input.GetButtonDown("Cancel"))
                        { skip = true; break; }

                        counter += Time.deltaTime;
                        yield return 0;
                    }
                }

                timeCounter = 0;
                while (logosScreens[i].color.a > 0 && !skip)
                {
                    timeCounter += Time.deltaTime;
                    logosScreens[i].color = new Color(1, 1, 1, 1 - (timeCounter / logosFadeDuration));
                    yield return 0;

                    if (Input.GetButtonDown("Start") || Input.GetButtonDown("Submit") || Input.GetButtonDown("Jump") ||
                        Input.GetButtonDown("Cancel")) { skip = true; break; }
                }
            }
        }


        // The logos are hidden together through the first logo's parent object.
        logosScreens[0].transform.parent.gameObject.SetActive(false);
        timeCounter = 0;
        pressStartObject.SetActive(false);
        while (blackPanel.color.a > 0)
        {
            timeCounter += Time.deltaTime;
            // The panel fades over titleFadeInDuration only when the logos played without a skip.
            // Otherwise it takes one second; for example, after a skip with 0.5 seconds elapsed,
            // the alpha is 0.5.
            blackPanel.color = new Color(0, 0, 0, 1 - (timeCounter / ((playLogos && !skip) ? titleFadeInDuration : 1)));
            yield return 0;
        }
        blackPanel.gameObject.SetActive(false);
        pressStartObject.SetActive(true);

        playLogos = false;
        audioManager.PlayMusicClip(menuMusic, true);
    }

    public void NewGame()
    {
        StartCoroutine(NewGameCo());
    }

    IEnumerator NewGameCo()
    {
        float timeCounter = 0;
        blackPanel.gameObject.SetActive(true);
        // Fades to black over fadeOutDuration, with alpha rising as elapsed time over the
        // duration, before the scene change.
        while (blackPanel.color.a < 1)
        {
            timeCounter += Time.deltaTime;
            blackPanel.color = new Color(0, 0, 0, (timeCounter / fadeOutDuration));
            yield return 0;
        }
        // Saves the inspector-assigned Game as the new save before the level selection scene
        // loads.
        SaveLoad.Save(current);
        SceneManager.LoadSceneAsync("levelselection");
    }

    public void Continue()
    {
        StartCoroutine(ContinueCo());
    }

    IEnumerator ContinueCo()
    {
        float timeCounter = 0;
        blackPanel.gameObject.SetActive(true);
        while (blackPanel.color.a < 1)
        {
            timeCounter += Time.deltaTime;
            blackPanel.color = new Color(0, 0, 0, (timeCounter / fadeOutDuration));
            yield return 0;
        }
        SaveLoad.Load();
        SceneManager.LoadSceneAsync("levelselection");
    }

    public void EnableAfterSeconds(GameObject go, float seconds)
    {
        StartCoroutine(EnableCo(go, seconds));
    }

    IEnumerator EnableCo(GameObject go, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        go.SetActive(true);
    }

    public void ActiveMainMenu(float seconds)
    {
        EnableAfterSeconds(mainMenu, seconds);
    }


    public void SwitchFullScreen()
    {
        // The old value is read first; the on image shows when fullscreen was off before the
        // switch.
        bool fullscreen = Screen.fullScreen;
        Screen.fullScreen = !Screen.fullScreen;
        onImage.SetActive(!fullscreen);
        offImage.SetActive(fullscreen);
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void NextResolution()
    {
        resIndex++;
        // Wraps to the first entry after the last, so repeated presses cycle through the list.
        if (resIndex >= resolutions.Length) resIndex = 0;
        string[] res = resolutions[resIndex].Split(' ');
        resolutionText.text = string.Format("{0}x{1}", res[0], res[1]);
        Screen.SetResolution(int.Parse(res[0]), int.Parse(res[1]), Screen.fullScreen);
    }

    public void SelectWhenActive(Button button)
    {
        button.Select();
        // Also calls the button's OnSelect handler directly, passing no event data.
        button.OnSelect(null);
    }

    public void SetContinueActive(bool active)
    {
        // When enabled, Continue sits between New Game and Options in navigation. When disabled,
        // New Game and Options link directly to each other so pad or keyboard navigation passes
        // over it.
        if (active)
        {
            continueButton.interactable = true;
            Navigation nav = continueButton.navigation;
            nav.selectOnUp = newGameButton;
            nav.selectOnDown = optionsButton;
            continueButton.navigation = nav;
        }
        else
        {
            continueButton.interactable = false;
            Navigation nav = newGameButton.navigation;
            nav.selectOnDown = optionsButton;
            newGameButton.navigation = nav;
            nav = optionsButton.navigation;
            nav.selectOnUp = newGameButton;
            optionsButton.navigation = nav;
        }
    }

    public void SavePlayerPrefs()
    {
        PlayerPrefs.SetInt("Fullscreen", Screen.fullScreen ? 1 : 0);
        PlayerPrefs.SetString("Resolution", resolutions[resIndex]);
        PlayerPrefs.SetFloat("SFXVol", sfxSlider.value);
        PlayerPrefs.SetFloat("MusicVol", musicSlider.value);
    }
}
