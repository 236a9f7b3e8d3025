/*
 * Plays an executioner's sounds through one AudioSource. A per-frame coroutine plays a random
 * walking clip whenever the source is silent, and controller events cut in with attack or death
 * clips. Pausing stops the loop from starting clips and pauses the source. A level reset restarts
 * the loop after death. Awake subscribes to an ExecutionerController found on this object or a
 * parent, so one must exist there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class ExecutionerAudio : MonoBehaviour
{
    [SerializeField] AudioClip[] walkingClips;
    [SerializeField] AudioClip[] attackClips;
    [SerializeField] AudioClip[] deathClips;
    /// <summary>
    /// Each pitch is drawn uniformly from 1 ± pitchVariation; for example, 0.2 gives a pitch
    /// between 0.8 and 1.2.
    /// </summary>
    [SerializeField, Range(0f, 1f)] float pitchVariation;

    AudioSource audioSource;
    bool paused = false;
    bool alive = true;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();

        var controller = GetComponentInParent<ExecutionerController>();

        controller.OnAttack += PlayAttackClip;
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
        // Stopping first prevents two loops from running when the reset arrives while the
        // executioner is alive.
        StopAllCoroutines();
        alive = true;
        StartCoroutine(IdleSoundCo());
    }

    private void Start()
    {
        StartCoroutine(IdleSoundCo());
    }

    IEnumerator IdleSoundCo()
    {
        // The loop ends once a death clip has played; ResetAudio starts it again.
        while (alive)
        {
            // An attack clip is never cut off by walking; the next walking clip starts only after
            // the attack clip ends and isPlaying turns false.
            if (!audioSource.isPlaying && !paused)
            {
                PlayRunningClip();
            }

            yield return null;
        }
    }

    private void PlayDeathClip()
    {
        alive = false;

        // With no death clips, no sound plays, but the loop still stops because alive is already
        // false.
        if (deathClips.Length > 0)
        {
            audioSource.Stop();
            // The integer Random.Range excludes its upper bound, so the index falls in
            // 0..Length-1.
            audioSource.clip = deathClips[UnityEngine.Random.Range(0, deathClips.Length)];
            audioSource.Play();
        }
    }

    private void PlayRunningClip()
    {
        if (walkingClips.Length > 0)
        {
            RandomizePitch();
            audioSource.Stop();
            audioSource.clip = walkingClips[UnityEngine.Random.Range(0, walkingClips.Length)];
            audioSource.Play();
        }
    }

    private void PlayAttackClip()
    {
        if (attackClips.Length > 0)
        {
            RandomizePitch();
            audioSource.Stop();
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
        // The flag is needed because isPlaying is false while the source is paused, which would
        // otherwise let the loop start a new clip.
        paused = true;
        audioSource.Pause();
    }

    private void SetUnpaused()
    {
        paused = false;
        audioSource.UnPause();
    }
}
