/*
 * Plays a wolf's sounds through one AudioSource. A per-frame coroutine plays idle or running
 * clips, depending on a flag from the controller's run events, whenever the source is silent.
 * Attack and death events interrupt the current clip, and death ends the loop. A level reset
 * clears the running flag and restarts the loop. Pausing blocks new clips and pauses the source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class WolfAudio : MonoBehaviour
{
    [SerializeField] AudioClip[] idleClips;
    [SerializeField] AudioClip[] runningClips;
    [SerializeField] AudioClip[] attackClips;
    [SerializeField] AudioClip[] deathClips;
   
    /// <summary>
    /// Each pitch is drawn from 1 ± pitchVariation.
    /// </summary>
    [SerializeField, Range(0f, 1f)] float pitchVariation;
    
    AudioSource audioSource;
    bool paused = false;
    bool running = false;
    bool alive = true;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        var controller = GetComponentInParent<WolfController>();

        controller.OnAttack += PlayAttackClip;
        controller.OnStartRunning += StartRunning;
        controller.OnStopRunning += StopRunning;
        controller.OnDie += PlayDeathClip;

        LevelManager.GameOnPaused += SetPaused;
        LevelManager.GameUnPaused += SetUnpaused;
        LevelManager.ResetLevel += ResetAudio;
    }

    private void OnDestroy()
    {
        LevelManager.GameOnPaused -= SetPaused;
        LevelManager.GameUnPaused -= SetUnpaused;
        LevelManager.ResetLevel -= ResetAudio;
    }

    void ResetAudio()
    {
        // Stopping first prevents a second loop when the reset arrives while the wolf is alive.
        StopAllCoroutines();

        alive = true;
        // Cleared so a reset wolf starts with idle clips even if it was running.
        running = false;

        StartCoroutine(IdleSoundCo());
    }

    private void StopRunning()
    {
        // The running clip playing now still finishes; idle clips follow it.
        running = false;
    }

    private void StartRunning()
    {
        // Cuts any clip, including an attack, so a running clip starts on the next frame.
        audioSource.Stop();
        running = true;
    }

    private void Start()
    {
        StartCoroutine(IdleSoundCo());
    }

    IEnumerator IdleSoundCo()
    {
        while (alive)
        {
            // A new clip starts only when the source is silent and unpaused, so interrupting clips
            // are heard in full.
            if (!audioSource.isPlaying && !paused)
            {
                if (running)
                {
                    PlayRunningClip();
                }
                else
                {
                    PlayIdleClip();
                }
            }

            yield return null;
        }
    }

    private void PlayIdleClip()
    {
        if (idleClips.Length > 0)
        {
            audioSource.Stop();
            RandomizePitch();
            audioSource.clip = idleClips[UnityEngine.Random.Range(0, idleClips.Length)];
            audioSource.Play();
        }
    }

    private void PlayDeathClip()
    {
        // Clearing alive ends the loop, so no idle or running clip follows the death clip.
        alive = false;
        if (deathClips.Length > 0)
        {
            // The death clip plays at the last randomized pitch.
            audioSource.Stop();
            audioSource.clip = deathClips[UnityEngine.Random.Range(0, deathClips.Length)];
            audioSource.Play();
        }
    }

    private void PlayRunningClip()
    {
        if (runningClips.Length > 0)
        {
            audioSource.Stop();
            RandomizePitch();
            audioSource.clip = runningClips[UnityEngine.Random.Range(0, runningClips.Length)];
            audioSource.Play();
        }
    }

    private void PlayAttackClip()
    {
        if (attackClips.Length > 0)
        {
            audioSource.Stop();
            RandomizePitch();
            audioSource.clip = attackClips[UnityEngine.Random.Range(0, attackClips.Length)];
            audioSource.Play();
        }
    }

    void RandomizePitch()
    {
        audioSource.pitch = UnityEngine.Random.Range(1f - pitchVariation, 1f + pitchVariation);
    }

    private void SetPaused()
    {
        // A paused source reports isPlaying as false, so this flag keeps the loop from starting
        // clips during a pause.
        paused = true;
        audioSource.Pause();
    }

    private void SetUnpaused()
    {
        paused = false;
        audioSource.UnPause();
    }
}
