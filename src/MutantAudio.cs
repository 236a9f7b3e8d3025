/*
 * Plays a mutant's sounds through one AudioSource. A per-frame coroutine picks walking or running
 * clips, depending on a flag that the controller's run events toggle, whenever the source is
 * silent. Attack, jump and death events interrupt whatever is playing. Death ends the loop; a
 * level reset clears the running flag and starts the loop again. Pausing blocks new clips and
 * pauses the source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MutantAudio : MonoBehaviour
{
    [SerializeField] AudioClip[] walkingClips;
    [SerializeField] AudioClip[] runningClips;
    [SerializeField] AudioClip[] attackClips;
    [SerializeField] AudioClip[] jumpingClips;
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
        var controller = GetComponentInParent<MutantController>();

        controller.OnAttack += PlayAttackClip;
        controller.OnStartRunning += StartRunning;
        controller.OnStopRunning += StopRunning;
        controller.OnJump += PlayJumpClip;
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
        // Stopping first keeps only one loop running.
        StopAllCoroutines();
        alive = true;
        // Cleared so the mutant starts with walk clips even if it died while running.
        running = false;
        StartCoroutine(IdleSoundCo());
    }

    /// <summary>
    /// The running clip already playing finishes; walking clips resume after it.
    /// </summary>
    private void StopRunning()
    {
        running = false;
    }

    private void StartRunning()
    {
        // Cuts any current sound, including an attack or jump clip, so a running clip starts on
        // the next frame instead of after the current one ends.
        audioSource.Stop();
        running = true;
    }

    private void Start()
    {
        StartCoroutine(IdleSoundCo());
    }

    IEnumerator IdleSoundCo()
    {
        // Exits after death; ResetAudio starts it again.
        while (alive)
        {
            // The loop picks the next clip only when the source is silent and unpaused, so
            // interrupting clips play out in full.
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
        if (walkingClips.Length > 0)
        {
            audioSource.Stop();
            RandomizePitch();
            audioSource.clip = walkingClips[UnityEngine.Random.Range(0, walkingClips.Length)];
            audioSource.Play();
        }
    }

    /// <summary>
    /// The death clip keeps the pitch set for the last randomized clip, since RandomizePitch is not
    /// called here.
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

    /// <summary>
    /// Jumping interrupts the current clip. Afterwards the loop resumes with the running or walking
    /// clips matching the current flag.
    /// </summary>
    private void PlayJumpClip()
    {
        if (jumpingClips.Length > 0)
        {
            audioSource.Stop();
            RandomizePitch();
            audioSource.clip = jumpingClips[UnityEngine.Random.Range(0, jumpingClips.Length)];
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
        // isPlaying is false while the source is paused, so without this flag the loop would start
        // a new clip during a pause.
        paused = true;
        audioSource.Pause();
    }

    private void SetUnpaused()
    {
        paused = false;
        audioSource.UnPause();
    }
}
