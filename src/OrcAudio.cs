/*
 * Plays an orc's sounds through one AudioSource. A per-frame coroutine plays idle or running
 * clips, depending on a flag set by the controller's run events, whenever the source is silent.
 * Attack and death events interrupt the current clip. Starting to run cuts idle or running sounds
 * but lets an attack clip finish. OnReset revives the loop after death and clears the running
 * state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class OrcAudio : MonoBehaviour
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
        var controller = GetComponentInParent<OrcController>();

        controller.OnAttack += PlayAttackClip;
        controller.OnStartRunning += StartRunning;
        controller.OnStopRunning += StopRunning;
        controller.OnDie += PlayDeathClip;

        LevelManager.GameOnPaused += SetPaused;
        LevelManager.GameUnPaused += SetUnpaused;
        LevelManager.ResetLevel += OnReset;
    }

    private void OnDestroy()
    {
        LevelManager.GameOnPaused -= SetPaused;
        LevelManager.GameUnPaused -= SetUnpaused;
        LevelManager.ResetLevel -= OnReset;
    }

    void StopRunning()
    {
        running = false;
    }

    /// <summary>
    /// Cuts the current sound so running clips begin immediately, unless the current clip is one of
    /// the attack clips. In that case the attack plays out and the running clip follows.
    /// </summary>
    void StartRunning()
    { 
        if (!Contains(attackClips, audioSource.clip))
            audioSource.Stop();

        running = true;
    }

    private void Start()
    {
        StartCoroutine(IdleSoundCo());
    }

    IEnumerator IdleSoundCo()
    {
        // Each frame, starts a new clip only when the source is silent and unpaused. Death sets
        // alive to false and ends the loop.
        while (alive)
        {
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

    /// <summary>
    /// The death clip plays at whatever pitch was set last.
    /// </summary>
    private void PlayDeathClip()
    {
        alive = false;
        if (deathClips.Length > 0)
        {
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
        paused = true;
        // isPlaying reads false while paused, so this flag stops the loop from starting clips
        // during a pause.
        audioSource.Pause();
    }

    private void SetUnpaused()
    {
        paused = false;
        audioSource.UnPause();
    }

    /// <summary>
    /// Scans the array in order and returns true on the first element equal to clip. It returns
    /// false for an empty array or when the source has no clip.
    /// </summary>
    private bool Contains(AudioClip[] array, AudioClip clip)
    {
        foreach (AudioClip item in array)
        {
            if (item.Equals(clip))
            {
                return true;
            }
        }

        return false;
    }

    void OnReset()
    {
        // Stopping first ensures only one loop runs after the reset.
        StopAllCoroutines();

        alive = true;
        // Cleared so the orc starts with idle clips even if it died or was reset while running.
        running = false;

        StartCoroutine(IdleSoundCo());
    }
}
