// Parts that several scenes hold: the player, the EventSystem, the AudioManager with its mixer,
// and the cameras. Layers: 8 ground and walls, 9 player, 10 enemies.
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using TMPro;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Parts
{
    public const int GroundLayer = 8, PlayerLayer = 9, EnemyLayer = 10;

    /// <summary>A solid block (floor, wall, ceiling) whose top-left corner is at (x, top).</summary>
    public static GameObject Block(string name, float x, float top, float width, float height)
    {
        var go = Host.Obj(name, null, x + width / 2, top - height / 2);
        go.layer = GroundLayer;
        go.Box(width, height);
        return go;
    }

    public static GameObject EventSystem(bool resetSelected = true)
    {
        var go = Host.Obj("EventSystem");
        go.AddComponent<EventSystem>();
        if (resetSelected) go.AddComponent<ResetSelected>();
        return go;
    }

    /// <summary>The AudioManager with its music and SFX sources, a mixer with the Game, Pause, Menu and Mute snapshots, and placeholder clips.</summary>
    public static AudioManager Audio(AudioClip musicClip = null, AudioClip backgroundSFX = null)
    {
        var go = Host.Obj("AudioManager");
        var mixer = new AudioMixer { name = "Mixer" };
        Host.Mixer = mixer;
        var manager = go.AddComponent<AudioManager>();
        var sfx = go.GetComponent<AudioSource>();
        var music = Host.Obj("Music", go.transform).AddComponent<AudioSource>();
        manager.Set("audioMixer", mixer).Set("musicAudioSource", music).Set("sfxAudioSource", sfx)
            .Set("mixerSnapshot", new[] { "Game", "Pause", "Menu", "Mute" }.Select(n => new AudioMixerSnapshot(mixer, n)).ToArray())
            .Set("dragonKeySFX", Host.Clip("dragon key")).Set("shieldSFX", Host.Clip("shield"))
            .Set("coinSFX", Host.Clip("coin")).Set("lifeSFX", Host.Clip("life"))
            .Set("activatorSFX", Host.Clip("activator")).Set("brokenStatueSFX", Host.Clip("broken statue"))
            .Set("gameOverMusicClip", Host.Clip("game over music", 5)).Set("gameWonMusicClip", Host.Clip("won music", 5))
            .Set("musicClip", musicClip).Set("backgroundSFX", backgroundSFX);
        return manager;
    }

    /// <summary>
    /// The player (tag Player) standing with its feet at (x, y): PlayerInput, PlayerController,
    /// Movement, Attack with its hitbox child, a collider and a rigidbody; the model child with the
    /// Animator, PlayerAnimation, swords and PlayerAudio; the jump dust and the shield particles.
    /// </summary>
    public static GameObject Player(float x, float y)
    {
        var player = Host.Obj("Player", null, x, y, "Player");
        player.layer = PlayerLayer;
        player.Box(0.8f, 1.8f).center = new Vector3(0, 0.9f, 0);
        player.AddComponent<Rigidbody>();
        player.AddComponent<PlayerInput>();
        Movement(player, 5, (1 << GroundLayer) | (1 << EnemyLayer)).Set("canKillEnemiesFallingOnThem", true);

        var hitbox = Host.Obj("Hitbox", player.transform, 0.8f, 0.9f);
        hitbox.Box(0.8f, 1f, true);
        hitbox.AddComponent<AttackCollider>().Set("targetTags", new System.Collections.Generic.List<string> { "Enemy", "Destroyable" });
        hitbox.SetActive(false);
        player.AddComponent<Attack>().Set("attackCollider", hitbox).Set("secondsActiveCollider", 0.2f);
        player.AddComponent<PlayerController>().Set("startFacingRight", true);

        var model = Host.Obj("Model", player.transform);
        model.transform.localRotation = Quaternion.Euler(0, 90, 0);
        var animator = model.AddComponent<Animator>();
        animator.AddClipEvent("attack", 0.1f, "StartAttack");
        animator.AddClipEvent("attack", 0.3f, "StopAttack");
        animator.AddClipEvent("dead", 0.5f, "DropSword");
        animator.AddClipEvent("speed", 0, "PlayRunningClip");
        animator.AddClipLoop("speed", 0.5f);
        var dropped = Host.Obj("SwordDropped", model.transform).AddComponent<MeshRenderer>();
        var grabbed = Host.Obj("SwordGrabbed", model.transform).AddComponent<MeshRenderer>();
        model.AddComponent<PlayerAnimation>().Set("droppedSword", dropped).Set("grabbedSword", grabbed);
        model.AddComponent<PlayerAudio>()
            .Set("runningClips", new[] { Host.Clip("footsteps", 0.5f) }).Set("fallingClips", new[] { Host.Clip("landing", 0.3f) })
            .Set("attackClips", new[] { Host.Clip("sword swing", 0.4f) }).Set("deathClips", new[] { Host.Clip("player death", 1) })
            .Set("hurtClips", new[] { Host.Clip("player hurt", 0.5f) });

        var dust = Host.Obj("JumpDust", player.transform);
        dust.AddComponent<ParticleSystem>();
        dust.AddComponent<ParticleSmoke>();

        var shield = Host.Obj("Shield", player.transform, 0, 0.9f);
        shield.AddComponent<ParticleSystem>().Play();
        shield.SetActive(false);
        player.AddComponent<ShieldParticles>().Set("part", shield);
        return player;
    }

    /// <summary>Movement with three checkers a side, a fall of 10 units a second and a jump curve, colliding with the layers in the mask.</summary>
    public static Movement Movement(GameObject go, float speed, int layerMask)
    {
        return go.AddComponent<Movement>()
            .Set("groundCheckersNo", (byte)3).Set("rightCheckersNo", (byte)3).Set("leftCheckersNo", (byte)3).Set("topCheckersNo", (byte)3)
            .Set("gravityValue", 10f).Set("speed", speed).Set("layerMask", (LayerMask)layerMask)
            .Set("jumpForceCurve", AnimationCurve.Linear(0, 1, 1, 0)).Set("jumpTime", 0.6f).Set("maxJumpForce", 30f);
    }

    /// <summary>The level camera, following the player with NewCameraBehaviour within the given x range.</summary>
    public static GameObject LevelCamera(float left, float right)
    {
        var cam = Host.Obj("Camera", null, 0, 2);
        cam.transform.position = new Vector3(0, 2, -10);
        cam.AddComponent<Camera>();
        cam.AddComponent<NewCameraBehaviour>().Set("tagToLookFor", "Player")
            .Set("leftTopLimit", new Vector2(left, 20)).Set("rightBottomLimit", new Vector2(right, -5))
            .Set("verticalRelative", 2f).Set("topRelative", 1f).Set("bottomRelative", 1f).Set("topWindow", 3f)
            .Set("anchorDist", 2f).Set("pushStartDist", 2f).Set("snapMargin", 1f)
            .Set("camSpd", new Vector2(12, 8)).Set("lookSpd", new Vector2(12, 8))
            .Set("camAccTime", new Vector2(0.3f, 0.3f)).Set("lookAccTime", new Vector2(0.3f, 0.3f)).Set("dir", 1);
        return cam;
    }

    /// <summary>A button under the parent at height y, clicking the given method.</summary>
    public static Button Button(string name, GameObject parent, float y, UnityAction onClick = null)
    {
        var button = Host.Obj(name, parent.transform, 0, y).AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>Up/Down navigation from each selectable to the next.</summary>
    public static void Chain(params Selectable[] items)
    {
        for (int i = 0; i < items.Length; i++)
            items[i].navigation = new Navigation { mode = Navigation.Mode.Explicit,
                selectOnUp = i > 0 ? items[i - 1] : null, selectOnDown = i + 1 < items.Length ? items[i + 1] : null };
    }

    /// <summary>The settings rows of a menu panel, from height y down by step.</summary>
    public class Settings
    {
        public Button resolution, fullscreen;
        public TextMeshProUGUI resolutionText;
        public GameObject on, off;
        public Slider sfx, music;

        /// <summary>Resolution (with its text), Fullscreen (with its On/Off images), SFX and Music sliders setting the AudioManager's volumes.</summary>
        public Settings(GameObject panel, float y, float step, AudioManager audio, UnityAction nextResolution, UnityAction switchFullScreen)
        {
            resolution = Button("Resolution", panel, y, nextResolution);
            resolutionText = Host.Obj("ResolutionText", resolution.transform).AddComponent<TextMeshProUGUI>();
            fullscreen = Button("Fullscreen", panel, y + step, switchFullScreen);
            on = Host.Obj("On", fullscreen.transform);
            on.AddComponent<Image>();
            off = Host.Obj("Off", fullscreen.transform);
            off.AddComponent<Image>();
            sfx = Host.Obj("SFX", panel.transform, 0, y + 2 * step).AddComponent<Slider>();
            sfx.onValueChanged.AddListener(audio.ChangeSFXVolume);
            music = Host.Obj("Music", panel.transform, 0, y + 3 * step).AddComponent<Slider>();
            music.onValueChanged.AddListener(audio.ChangeMusicVolume);
        }

        /// <summary>Sets the fields that the pause scripts (Pause, MenuPause) name alike.</summary>
        public T SetFields<T>(T script)
        {
            return script.Set("sfxSlider", sfx).Set("musicSlider", music).Set("resolutionText", resolutionText).Set("onImage", on).Set("offImage", off);
        }
    }
}
