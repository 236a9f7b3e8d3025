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
        var restart = Parts.Button("Restart", gameOver, 0, level.RestartLevel);
        restart.gameObject.AddComponent<SelectGO>();
        Parts.Chain(restart, Parts.Button("Exit", gameOver, 0, level.ExitLevel));
        gameOver.AddComponent<GameOverMenu>().Set("restartButton", restart);

        Parts.EventSystem();
        var audio = Parts.Audio(Host.Clip("level music", 60));

        var pause = Host.Obj("PauseMenu", canvas.transform);
        var menu = pause.AddComponent<MenuPause>();
        var resume = Parts.Button("Resume", pause, 0, level.ToGame);
        resume.gameObject.AddComponent<SelecPause>();
        var settings = new Parts.Settings(pause, 0, 0, audio, menu.NextResolution, menu.SwitchFullScreen);
        Parts.Chain(resume, settings.resolution, settings.fullscreen, settings.sfx, settings.music, Parts.Button("Quit", pause, 0, level.ExitGame));
        settings.SetFields(menu).Set("resumeButton", resume);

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

    static ParticleSystem Particles(string name, GameObject parent)
    {
        return Host.Obj(name, parent.transform, 0, 1).AddComponent<ParticleSystem>();
    }
}
