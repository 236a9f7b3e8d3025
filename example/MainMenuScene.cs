// The main menu scene (build index 0): the intro logos, the title behind a black panel, "press
// start", the main menu (New Game, Continue, Options, Exit) and the options panel, run by
// MainMenuController with the AudioManager's music and mixer.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void MainMenu()
    {
        var events = Parts.EventSystem();
        var audio = Parts.Audio();
        var canvas = Host.Obj("Canvas");
        canvas.AddComponent<Canvas>();
        Host.Obj("Title", canvas.transform, 0, 200).AddComponent<Image>();

        var mainMenu = Host.Obj("MainMenu", canvas.transform, 0, -100);
        var newGame = MenuButton("New Game", mainMenu, 0);
        var continueGame = MenuButton("Continue", mainMenu, -60);
        var options = MenuButton("Options", mainMenu, -120);
        var exit = MenuButton("Exit", mainMenu, -180);
        Parts.Chain(newGame, continueGame, options, exit);
        mainMenu.SetActive(false);

        var optionsPanel = Host.Obj("OptionsPanel", canvas.transform, 0, -100);
        var resolution = MenuButton("Resolution", optionsPanel, 0);
        var resolutionText = Host.Obj("ResolutionText", resolution.transform, 200).AddComponent<TextMeshProUGUI>();
        var fullscreen = MenuButton("Fullscreen", optionsPanel, -60);
        var on = Host.Obj("On", fullscreen.transform, 200);
        on.AddComponent<Image>();
        var off = Host.Obj("Off", fullscreen.transform, 200);
        off.AddComponent<Image>();
        var sfx = Host.Obj("SFX", optionsPanel.transform, 0, -120).AddComponent<Slider>();
        var music = Host.Obj("Music", optionsPanel.transform, 0, -180).AddComponent<Slider>();
        var back = MenuButton("Back", optionsPanel, -240);
        Parts.Chain(resolution, fullscreen, sfx, music, back);
        optionsPanel.SetActive(false);

        var pressStart = Host.Obj("PressStart", canvas.transform, 0, -100);
        pressStart.AddComponent<Text>().text = "PRESS START";
        var pressStartButton = pressStart.AddComponent<Button>();
        pressStart.SetActive(false);
        events.GetComponent<UnityEngine.EventSystems.EventSystem>().SetSelectedGameObject(pressStart);

        var blackPanel = Host.Obj("BlackPanel", canvas.transform).AddComponent<Image>();
        blackPanel.color = Color.black;
        var logos = Host.Obj("Logos", canvas.transform);
        var logoImages = new[] { Host.Obj("Logo1", logos.transform).AddComponent<Image>(), Host.Obj("Logo2", logos.transform).AddComponent<Image>() };
        foreach (var logo in logoImages) logo.color = new Color(1, 1, 1, 0);

        var controller = Host.Obj("MainMenuController").AddComponent<MainMenuController>();
        controller.Set("current", new Game { CoinsLevel = new byte[3], TimeLevel = new[] { "0000", "0000", "0000" }, DragonKeys = new bool[3] })
            .Set("logosScreens", logoImages).Set("blackPanel", blackPanel).Set("pressStartObject", pressStart).Set("mainMenu", mainMenu)
            .Set("audioManager", audio).Set("introMusic", Host.Clip("intro music", 8)).Set("menuMusic", Host.Clip("menu music", 60))
            .Set("newGameButton", newGame).Set("continueButton", continueGame).Set("optionsButton", options)
            .Set("resolutionText", resolutionText).Set("onImage", on).Set("offImage", off).Set("sfxSlider", sfx).Set("musicSlider", music);

        pressStartButton.onClick.AddListener(() => controller.ActiveMainMenu(0.5f));
        pressStartButton.onClick.AddListener(() => pressStart.SetActive(false));
        pressStartButton.onClick.AddListener(() => controller.SelectWhenActive(newGame));
        newGame.onClick.AddListener(controller.NewGame);
        continueGame.onClick.AddListener(controller.Continue);
        options.onClick.AddListener(() => mainMenu.SetActive(false));
        options.onClick.AddListener(() => optionsPanel.SetActive(true));
        options.onClick.AddListener(() => controller.SelectWhenActive(resolution));
        exit.onClick.AddListener(controller.Exit);
        resolution.onClick.AddListener(controller.NextResolution);
        fullscreen.onClick.AddListener(controller.SwitchFullScreen);
        sfx.onValueChanged.AddListener(audio.ChangeSFXVolume);
        music.onValueChanged.AddListener(audio.ChangeMusicVolume);
        back.onClick.AddListener(controller.SavePlayerPrefs);
        back.onClick.AddListener(() => optionsPanel.SetActive(false));
        back.onClick.AddListener(() => mainMenu.SetActive(true));
        back.onClick.AddListener(() => controller.SelectWhenActive(options));
    }

    /// <summary>A button with its label, under the menu panel at that height.</summary>
    static Button MenuButton(string name, GameObject menu, float y)
    {
        var go = Host.Obj(name, menu.transform, 0, y);
        go.AddComponent<Text>().text = name.ToUpperInvariant();
        return go.AddComponent<Button>();
    }
}
