// The level selection hub (levelselection) and the loading screen (Loading).
// Hub map: floor from x -5 to 35 (top at y 0), player at x 0, doors 1, 2, 3 at x 6, 12, 18 with
// their stats panels above them, the boss door at x 26. A black panel on its own canvas, under
// the video's, fades in the hub (FadeIn).
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public static partial class Scenes
{
    static void LevelSelection()
    {
        Host.Obj("GameManager", tag: "GameManager").AddComponent<GameManager>();
        Parts.EventSystem();
        var audio = Parts.Audio(Host.Clip("hub music", 60));
        HubPause(audio);
        Parts.Block("Floor", -5, 0, 40, 1);
        var player = Parts.Player(0, 0);

        StatsPanel<MenuAchiev1, KeyDragon1>(1, 6);
        StatsPanel<MenuAchiev2, KeyDragon2>(2, 12);
        StatsPanel<MenuAchiev3, KeyDragon3>(3, 18);
        Door<Level1Door>(1, 6);
        Door<Level2Door>(2, 12).Set("LevelUnlocked", true);
        Door<Level3Door>(3, 18);
        Door<LevelBossDoor>(0, 26);

        var hud = Host.Obj("HUD", tag: "DeathAlpha");
        hud.AddComponent<Canvas>();
        var fadeCanvas = Host.Obj("FadeCanvas");
        fadeCanvas.AddComponent<Canvas>();
        var blackPanel = Host.Obj("BlackPanel", fadeCanvas.transform);
        blackPanel.AddComponent<FadeIn>().Set("blackPanel", blackPanel.AddComponent<Image>());
        var videoCanvas = Host.Obj("VideoCanvas");
        videoCanvas.AddComponent<Canvas>();
        var video = Host.Obj("Video", videoCanvas.transform);
        video.AddComponent<VideoPlayer>().length = 10;
        video.AddComponent<ScriptVideo>();

        var cam = Host.Obj("Camera");
        cam.transform.position = new Vector3(0, 3, -10);
        cam.AddComponent<Camera>();
        cam.AddComponent<SimpleCameraScript>().Set("player", player.transform);
    }

    /// <summary>The Menu (tag MenuManager) with its Pause panel: resume, resolution, fullscreen, volumes, Level 1 and exit, navigated top to bottom.</summary>
    static void HubPause(AudioManager audio)
    {
        var go = Host.Obj("Menu", tag: "MenuManager");
        go.AddComponent<Canvas>();
        var menu = go.AddComponent<Menu>();
        var panel = Host.Obj("Pause", go.transform);
        var pause = panel.AddComponent<Pause>();

        var resume = Parts.Button("Resume", panel, 3, menu.ToGame);
        resume.gameObject.AddComponent<SelecButton>();
        var settings = new Parts.Settings(panel, 2, -1, audio, pause.NextResolution, pause.SwitchFullScreen);
        var level1 = Parts.Button("Level1", panel, -2);
        level1.onClick.AddListener(level1.gameObject.AddComponent<NewGame>().ButtonNewLevel);
        Parts.Chain(resume, settings.resolution, settings.fullscreen, settings.sfx, settings.music, level1,
            Parts.Button("Exit", panel, -3, menu.ExitSelecLevel));
        settings.SetFields(pause).Set("resumeButton", resume);
    }

    /// <summary>Level n's stats panel (tag Leveln) above its door: coins, time with three trophies, the dragon key icon.</summary>
    static void StatsPanel<TAchiev, TKey>(int n, float x) where TAchiev : Component where TKey : Component
    {
        var panel = Host.Obj("Level" + n + "Stats", null, x, 4, "Level" + n);
        panel.AddComponent<Canvas>();
        panel.AddComponent<TAchiev>();
        var coins = Host.Obj("Coins", panel.transform, 0, 1);
        coins.AddComponent<TextMeshProUGUI>();
        coins.AddComponent<CoinsLevel>();
        var time = Host.Obj("Time", panel.transform);
        time.AddComponent<TextMeshProUGUI>();
        var trophies = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            trophies[i] = Host.Obj("Trophy" + (i + 1), time.transform, i - 1, -1);
            trophies[i].AddComponent<Image>();
        }
        time.AddComponent<TimeLevel>().Set("trofeos", trophies);
        var key = Host.Obj("Key", panel.transform, 2, 1);
        key.AddComponent<Image>();
        key.AddComponent<TKey>();
    }

    /// <summary>A door trigger at x (numbered n, 0 for the boss door) with its script.</summary>
    static T Door<T>(int n, float x) where T : Component
    {
        var door = Host.Obj(n > 0 ? "Door" + n : "BossDoor", null, x, 1.5f);
        door.Box(2, 3, true);
        return door.AddComponent<T>();
    }

    /// <summary>The loading screen: StartMenu loads the level chosen at the hub while ActivarBarra fills the bar.</summary>
    static void Loading()
    {
        Host.Obj("Loader").AddComponent<StartMenu>();
        var canvas = Host.Obj("Canvas");
        canvas.AddComponent<Canvas>();
        var bar = Host.Obj("Bar", canvas.transform).AddComponent<Image>();
        bar.fillAmount = 0;
        var percent = Host.Obj("Percent", canvas.transform, 0, -1).AddComponent<Text>();
        canvas.AddComponent<ActivarBarra>().Set("BarraCarga", bar).Set("Horizontal", percent).Set("time", 1f);
    }
}
