/*
 * Plays a soldier's sounds through one AudioSource. A per-frame coroutine plays a random running
 * clip whenever the source is silent and unpaused. The controller's attack and death events
 * interrupt it. Death ends the loop and a level reset restarts it. Awake requires a
 * SoldierController on this object or a parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoldierAudio : MonoBehaviour
{
    [SerializeField] AudioClip[] runningClips;
    [SerializeField] AudioClip[] attackClips;
    [SerializeField] AudioClip[] deathClips;
    /// <summary>
    /// Each pitch is drawn from 1 ± pitchVariation.
    /// </summary>
    [SerializeField, Range(0f, 1f)] float pitchVariation;

    AudioSource audioSource;
    bool paused = false;
    bool alive = true;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();

        var controller = GetComponentInParent<SoldierController>();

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
        // Stopping first keeps a single loop running when the reset arrives mid-life.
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
        while (alive)
        {
            // The source is checked every frame. An attack clip plays out before the next running
            // clip starts.
            if (!audioSource.isPlaying && !paused)
            {
                PlayRunningClip();
            }

            yield return null;
        }
    }

    private void PlayDeathClip()
    {
        // Stops the loop until ResetAudio starts it again.
        alive = false;

        // With no death clips, nothing plays but the loop still ends.
        if (deathClips.Length > 0)
        {
            audioSource.Stop();
            // The death clip uses the last randomized pitch.
            audioSource.clip = deathClips[UnityEngine.Random.Range(0, deathClips.Length)];
            audioSource.Play();
        }

    }

    private void PlayRunningClip()
    {
        if(runningClips.Length > 0)
        {
            RandomizePitch();
            audioSource.Stop();
            audioSource.clip = runningClips[UnityEngine.Random.Range(0, runningClips.Length)];
            audioSource.Play();
        }
    }

    /// <summary>
    /// Attacks stop the running clip at once. The loop picks a new running clip after the attack
    /// finishes.
    /// </summary>
    private void PlayAttackClip()
    {
        if(attackClips.Length > 0)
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
        // The flag is needed because a paused source reports isPlaying as false.
        paused = true;
        audioSource.Pause();
    }

    private void SetUnpaused()
    {
        paused = false;
        audioSource.UnPause();
    }
}
