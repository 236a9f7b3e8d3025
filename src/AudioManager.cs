/*
 * Central audio hub built on two sources: one plays a looping background sound and one-shot
 * effects, the other plays music. Awake subscribes to static game events for item pickups, statue
 * destruction, game over, lives earned and game won, and OnDestroy unsubscribes them. Each event
 * maps to a clip. Mixer snapshots switch between whole mix states, and the volume methods map a 0
 * to 1 value onto decibel parameters exposed by the mixer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour
{
    [SerializeField] AudioMixer audioMixer;
    [SerializeField] AudioSource musicAudioSource;
    [SerializeField] AudioSource sfxAudioSource;
    [SerializeField] AudioClip dragonKeySFX;
    [SerializeField] AudioClip shieldSFX;
    [SerializeField] AudioClip coinSFX;
    [SerializeField] AudioClip lifeSFX;
    [SerializeField] AudioClip activatorSFX;
    [SerializeField] AudioClip brokenStatueSFX;
    [SerializeField] AudioClip backgroundSFX;
    [SerializeField] AudioClip musicClip;
    [SerializeField] AudioClip gameOverMusicClip;
    [SerializeField] AudioClip gameWonMusicClip;
    /// <summary>
    /// The array order must match the Snapshots enum, because each snapshot method indexes it with
    /// an enum value cast to int.
    /// </summary>
    [SerializeField, Tooltip("Game, Pause, Menu, Mute")]
    AudioMixerSnapshot[] mixerSnapshot = new AudioMixerSnapshot[4];

    /// <summary>
    /// The values 0 to 3 serve as indices into mixerSnapshot.
    /// </summary>
    enum Snapshots
    {
        Game,
        Pause,
        Menu,
        Mute,
    }

    private void Awake()
    {
        CollectableItem.GetItem += PlayItemSound;
        StatueTeleport.StatueDestroyed += PlayBrokenStatue;
        LevelManager.GameOverActivate += PlayGameOverMusic;
        LevelManager.OnLifeEarned += PlayLifeEarned;
        ColliderTimer.GameWinner += PlayGameWonMusic;
    }

    private void PlayLifeEarned()
    {
        PlayItemSound("Life");
    }

    private void OnDestroy()
    {
        CollectableItem.GetItem -= PlayItemSound;
        StatueTeleport.StatueDestroyed -= PlayBrokenStatue;
        LevelManager.GameOverActivate -= PlayGameOverMusic;
        LevelManager.OnLifeEarned -= PlayLifeEarned;
        ColliderTimer.GameWinner -= PlayGameWonMusic;
    }

    private void Start()
    {
        // Starts in the game mix with the default 0.1 second transition.
        SnapshotToGame();
    }

    private void OnEnable()
    {
        // The background sound loops on the SFX source. PlayOneShot layers effects over it without
        // replacing its clip, but PlaySFXClip does replace it.
        if (backgroundSFX != null)
        {
            sfxAudioSource.loop = true;
            sfxAudioSource.clip = backgroundSFX;
            sfxAudioSource.Play();
        }
        if (musicClip != null)
        {
            musicAudioSource.loop = true;
            musicAudioSource.clip = musicClip;
            musicAudioSource.Play();
        }
    }

    private void PlayItemSound(string tag)
    {
        // Tags not listed here play nothing. "ItemLife" uses the coin clip. "Life" is raised by
        // pickups with that tag and by PlayLifeEarned.
        switch (tag)
        {
            case "DragonKey": PlaySFXOneShot(dragonKeySFX); break;
            case "Shield": PlaySFXOneShot(shieldSFX); break;
            case "ItemLife": PlaySFXOneShot(coinSFX); break;
            case "Life": PlaySFXOneShot(lifeSFX); break;
            case "Activator": PlaySFXOneShot(activatorSFX); break;
        }
    }

    private void PlayBrokenStatue()
    {
        PlaySFXOneShot(brokenStatueSFX);
    }

    public void SnapshotToGame(float transition = 0.1f)
    {
        mixerSnapshot[(int)Snapshots.Game].TransitionTo(transition);
    }

    public void SnapshotToPause(float transition = 0.1f)
    {
        mixerSnapshot[(int)Snapshots.Pause].TransitionTo(transition);
    }

    public void SnapshotToMenu(float transition = 0.1f)
    {
        mixerSnapshot[(int)Snapshots.Menu].TransitionTo(transition);
    }

    public void SnapshotToMute(float transition = 0.1f)
    {
        mixerSnapshot[(int)Snapshots.Mute].TransitionTo(transition);
    }

    public void ChangeMasterVolume(float newVolume)
    {
        // Linear mapping of 0..1 onto -80..0 dB: 1 gives 0, 0.5 gives -40 and 0 gives -80. The
        // parameter name must match one exposed on audioMixer.
        newVolume = (newVolume * 80) - 80;
        audioMixer.SetFloat("MasterVol", newVolume);
    }


    public void ChangeMusicVolume(float newVolume)
    {
        newVolume = (newVolume * 80) - 80;
        audioMixer.SetFloat("MusicVol", newVolume);
    }

    public void ChangeSFXVolume(float newVolume)
    {
        newVolume = (newVolume * 80) - 80;
        audioMixer.SetFloat("SFXVol", newVolume);
    }

    /// <summary>
    /// Stops whatever the SFX source was playing, including the background loop. The loop flag is
    /// left as OnEnable set it.
    /// </summary>
    public void PlaySFXClip(AudioClip clip)
    {
        if (clip != null)
        {
            sfxAudioSource.Stop();
            sfxAudioSource.clip = clip;
            sfxAudioSource.Play();
        }
    }

    public void PlaySFXOneShot(AudioClip clip)
    {
        if (clip != null)
        {
            sfxAudioSource.PlayOneShot(clip);
        }
    }

    /// <summary>
    /// A null clip leaves the current music playing untouched.
    /// </summary>
    public void PlayMusicClip(AudioClip clip, bool loop = true)
    {
        if (clip != null)
        {
            musicAudioSource.Stop();
            musicAudioSource.clip = clip;
            musicAudioSource.loop = loop;
            musicAudioSource.Play();
        }
    }

    public void PlayMusicOneShot(AudioClip clip)
    {
        if (clip != null)
        {
            musicAudioSource.PlayOneShot(clip);
        }
    }

    void PlayGameOverMusic()
    {
        // The looping level music is stopped first so the end-of-game clip, played once without
        // looping, does not overlap it.
        musicAudioSource.Stop();
        PlayMusicOneShot(gameOverMusicClip);
    }

    void PlayGameWonMusic()
    {
        musicAudioSource.Stop();
        PlayMusicOneShot(gameWonMusicClip);
    }

    /// <summary>
    /// The change runs from a coroutine, so disabling or destroying this object before the delay
    /// ends means the change never happens.
    /// </summary>
    public void ChangeMasterVolumeAfterTime(float newVolume, float timeToWait)
    {
        StartCoroutine(ChangeVolCo(newVolume, timeToWait));
    }

    IEnumerator ChangeVolCo(float newVolume, float timeToWait)
    {
        yield return new WaitForSeconds(timeToWait);
        ChangeMasterVolume(newVolume);
    }
}
