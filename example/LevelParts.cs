// The parts that every level holds, built in the Awake order they need: the HUD (its counters
// subscribe before LevelManager calls them), LevelManager, the game-over and pause menus, the
// EventSystem, the AudioManager, the player with its item effects, and the level camera.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class LevelParts
{
    /// <summary>Builds the common parts, the player with its feet at (x, y) and the camera within left..right; returns the player.</summary>
    public static GameObject Build(float x, float y, float left, float right)
    {
        var canvas = Host.Obj("Canvas");
        canvas.AddComponent<Canvas>();
        var stats = Host.Obj("Stats", canvas.transform);
        stats.AddComponent<StatsMenu>();
        Host.Obj("Lives", stats.transform).AddComponent<Text>().gameObject.AddComponent<LifeCount>();
        Host.Obj("Coins", stats.transform).AddComponent<Text>().gameObject.AddComponent<ItemCount>();
        var timer = Host.Obj("Timer", canvas.transform);
        timer.AddComponent<Timer>();
        Host.Obj("TimerText", timer.transform).AddComponent<Text>();
        var fade = Host.Obj("DeathFade", canvas.transform);
        fade.AddComponent<Image>().color = Color.black;
        fade.AddComponent<DeathCounter>().Set("persecond", 1f);

        var level = Host.Obj("LevelManager").AddComponent<LevelManager>();

        var gameOver = Host.Obj("GameOverMenu", canvas.transform);
        var restart = Button("Restart", gameOver, level.RestartLevel);
        restart.gameObject.AddComponent<SelectGO>();
        Chain(restart, Button("Exit", gameOver, level.ExitLevel));
        gameOver.AddComponent<GameOverMenu>().Set("restartButton", restart);

        var pause = Host.Obj("PauseMenu", canvas.transform);
        var menu = pause.AddComponent<MenuPause>();
        var resume = Button("Resume", pause, level.ToGame);
        resume.gameObject.AddComponent<SelecPause>();
        var resolution = Button("Resolution", pause, menu.NextResolution);
        var resolutionText = Host.Obj("ResolutionText", resolution.transform).AddComponent<TextMeshProUGUI>();
        var fullscreen = Button("Fullscreen", pause, menu.SwitchFullScreen);
        var on = Host.Obj("On", fullscreen.transform);
        on.AddComponent<Image>();
        var off = Host.Obj("Off", fullscreen.transform);
        off.AddComponent<Image>();
        var sfx = Host.Obj("SFX", pause.transform).AddComponent<Slider>();
        var music = Host.Obj("Music", pause.transform).AddComponent<Slider>();
        Chain(resume, resolution, fullscreen, sfx, music);
        menu.Set("resumeButton", resume).Set("sfxSlider", sfx).Set("musicSlider", music)
            .Set("resolutionText", resolutionText).Set("onImage", on).Set("offImage", off);

        Parts.EventSystem();
        Parts.Audio(Host.Clip("level music", 60));

        var player = Parts.Player(x, y);
        var frag = Host.Obj("KeyFrag", player.transform);
        var graphic = Host.Obj("KeyGraphic", frag.transform);
        graphic.AddComponent<MeshFilter>();
        frag.AddComponent<FragMovement>().Set("radius", 1f).Set("up", 1.5f).Set("rotateSpd", 4f)
            .Set("finalScl", 0f).Set("sclSpd", 0.5f).Set("graphic", graphic);
        frag.SetActive(false);
        player.AddComponent<ItemCollision>().Set("coin", Particles("CoinSparkle", player)).Set("life", Particles("LifeSparkle", player))
            .Set("shield", Particles("ShieldSparkle", player)).Set("fragObj", frag);

        Parts.LevelCamera(left, right);
        return player;
    }

    static Button Button(string name, GameObject parent, UnityEngine.Events.UnityAction onClick)
    {
        var button = Host.Obj(name, parent.transform).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>Vertical navigation down the list and back up.</summary>
    static void Chain(params Selectable[] items)
    {
        for (int i = 0; i < items.Length; i++)
            items[i].navigation = new Navigation { mode = Navigation.Mode.Explicit,
                selectOnUp = i > 0 ? items[i - 1] : null, selectOnDown = i + 1 < items.Length ? items[i + 1] : null };
    }

    static ParticleSystem Particles(string name, GameObject parent)
    {
        return Host.Obj(name, parent.transform, 0, 1).AddComponent<ParticleSystem>();
    }
}
