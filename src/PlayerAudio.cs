/*
 * Plays the player's sounds through one AudioSource, driven only by events. Landing comes from the
 * parent Movement's OnGrounded; attacks, lost lives and lost shields come from static
 * PlayerController events. There is no polling loop. Pause events simply pause and resume the
 * source.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlayerAudio : MonoBehaviour
{
    [SerializeField] AudioClip[] runningClips;
    [SerializeField] AudioClip[] fallingClips;
    [SerializeField] AudioClip[] attackClips;
    [SerializeField] AudioClip[] deathClips;
    [SerializeField] AudioClip[] hurtClips;
    /// <summary>
    /// Each randomized pitch is drawn from 1 ± pitchVariation; for example, 0.1 gives 0.9 to 1.1.
    /// </summary>
    [SerializeField, Range(0f, 1f)] float pitchVariation;

    AudioSource audioSource;
    
    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        // A Movement component must exist on this object or a parent.
        var movement = GetComponentInParent<Movement>();

        movement.OnGrounded += PlayFallingClip;
        PlayerController.OnPlayerAttack += PlayAttackClip;
        PlayerController.LoseLife += PlayDeathClip;
        PlayerController.LoseShield += PlayHurtClip;

        LevelManager.GameOnPaused += SetPaused;
        LevelManager.GameUnPaused += SetUnpaused;
    }

    private void OnDestroy()
    {
        PlayerController.OnPlayerAttack -= PlayAttackClip;
        PlayerController.LoseLife -= PlayDeathClip;
        PlayerController.LoseShield -= PlayHurtClip;

        LevelManager.GameOnPaused -= SetPaused;
        LevelManager.GameUnPaused -= SetUnpaused;
    }

    private void PlayFallingClip()
    {
        // The landing sound plays only when the source is silent, so it never cuts off attack,
        // hurt or death clips.
        if (!audioSource.isPlaying && fallingClips.Length > 0)
        {
            RandomizePitch();
            audioSource.Stop();
            audioSource.clip = fallingClips[UnityEngine.Random.Range(0, fallingClips.Length)];
            audioSource.Play();
        }
    }

    /// <summary>
    /// Death and hurt clips interrupt anything playing. They keep the pitch from the last
    /// randomized clip.
    /// </summary>
    private void PlayDeathClip()
    {
        if (deathClips.Length > 0)
        {
            audioSource.Stop();
            audioSource.clip = deathClips[UnityEngine.Random.Range(0, deathClips.Length)];
            audioSource.Play();
        }
    }

    private void PlayHurtClip()
    {
        if (hurtClips.Length > 0)
        {
            audioSource.Stop();
            audioSource.clip = hurtClips[UnityEngine.Random.Range(0, hurtClips.Length)];
            audioSource.Play();
        }
    }

    private void PlayRunningClip()
    {
        // Like landing, this plays only when the source is silent.
        if (!audioSource.isPlaying && runningClips.Length > 0)
        {
            RandomizePitch();
            audioSource.Stop();
            audioSource.clip = runningClips[UnityEngine.Random.Range(0, runningClips.Length)];
            audioSource.Play();
        }
    }

    private void PlayAttackClip()
    {
        // Attacks interrupt any clip, including a landing clip.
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
        // No paused flag is needed because no loop checks isPlaying here.
        audioSource.Pause();
    }

    private void SetUnpaused()
    {
        audioSource.UnPause();
    }
}
