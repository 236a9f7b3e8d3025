/*
 * Plays looping bat attack sounds while the parent BatBehaviour is attacking, and a death clip
 * when it dies. The SwitchAttack event toggles the attacking flag. A coroutine started in Start
 * checks every frame and plays a new random attack clip whenever the source has gone quiet. Death
 * ends that loop; a LevelManager reset restores the flags and starts the loop again.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class BatAudio : MonoBehaviour
{
    #region Attributes
    [SerializeField]
    private AudioClip[] attackClips;
    [SerializeField]
    private AudioClip[] deathClips;

    [SerializeField, Range(0, 1)]
    private float pitchVariation;

    private AudioSource audioSource;

    private bool attacking;
    private bool paused;
    private bool alive = true;
    #endregion

    #region Unity Methods
    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        BatBehaviour bb = GetComponentInParent<BatBehaviour>();
        bb.SwitchAttack += SwitchAttack;
        bb.Die += PlayDeathClip;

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
    #endregion

    #region Class Methods
    private void SwitchAttack()
    {
        // The event carries no value, so the flag only stays correct if start and stop events
        // alternate; switching off cuts the current clip at once.
        attacking = !attacking;

        if (!attacking)
        {
            audioSource.Stop();
        }
    }

    private void ResetAudio()
    {
        // Stopping the coroutines first keeps two checking loops from running side by side after a
        // reset.
        StopAllCoroutines();
        alive = true;
        attacking = false;
        StartCoroutine(IdleSoundCo());
    }
    #endregion

    #region Coroutines
    private void Start()
    {
        StartCoroutine(IdleSoundCo());
    }

    IEnumerator IdleSoundCo()
    {
        while (alive)
        {
            // Because a new clip only starts once the source is silent, attack clips play one
            // after another and never overlap. The paused check stops the loop from starting a
            // fresh clip during a pause.
            if (!audioSource.isPlaying && attacking && !paused)
            {
                PlayAttackClip();
            }
            yield return 0;
        }
    }
    #endregion

    #region Class Methods
    private void PlayDeathClip()
    {
        // Clearing alive ends IdleSoundCo at its next check, and clearing attacking keeps it from
        // starting a clip before then.
        alive = false;
        attacking = false;

        if (deathClips.Length > 0)
        {
            audioSource.Stop();
            audioSource.clip = deathClips[Random.Range(0, deathClips.Length)];
            audioSource.Play();
        }
    }

    private void PlayAttackClip()
    {
        if (attackClips.Length > 0)
        {
            audioSource.Stop();
            RandomizePitch();
            audioSource.clip = attackClips[Random.Range(0, attackClips.Length)];
            audioSource.Play();
        }
    }

    private void RandomizePitch()
    {
        audioSource.pitch = Random.Range(1f - pitchVariation, 1f + pitchVariation);
    }

    private void SetPaused()
    {
        paused = true;
        audioSource.Pause();
    }

    private void SetUnpaused()
    {
        paused = false;
        audioSource.UnPause();
    }
    #endregion
}
