/*
 * Plays randomized archer sounds on the AudioSource that the RequireComponent attribute makes sure
 * is present. The death sound follows the parent ArcherController. The draw, pick and shoot sounds
 * follow the events of the ArcherAnimation, so they match the animation events. Each play method
 * stops whatever is sounding, picks a random clip from its array and plays it, and LevelManager
 * pauses and resumes the source.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class ArcherAudio : MonoBehaviour
{
    #region Attributes
    [SerializeField]
    private AudioClip[] pickArrowClips;
    [SerializeField]
    private AudioClip[] drawBowClips;
    [SerializeField]
    private AudioClip[] shootArrowClips;
    [SerializeField]
    private AudioClip[] deathClips;

    [SerializeField, Range(0, 1)]
    private float pitchVariation;

    private AudioSource audioSource;
    #endregion

    #region Unity Methods
    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();

        ArcherController archerController = GetComponentInParent<ArcherController>();
        archerController.OnDie += PlayDeathClip;
        // The animation component is searched for under this object's parent, so it can be a
        // sibling rather than an ancestor; if there is no parent or no such component, this line
        // and the ones after it throw.
        ArcherAnimation archerAnimation = transform.parent.GetComponentInChildren<ArcherAnimation>();
        archerAnimation.OnDrawBow += PlayDrawBowClip;
        archerAnimation.OnPickArrow += PlayPickArrowClip;
        archerAnimation.OnShootArrow += PlayShootArrowClip;

        LevelManager.GameOnPaused += SetPaused;
        LevelManager.GameUnPaused += SetUnpaused;
    }

    private void OnDestroy()
    {
        LevelManager.GameOnPaused -= SetPaused;
        LevelManager.GameUnPaused -= SetUnpaused;
    }
    #endregion

    #region Class Methods
    private void PlayDeathClip()
    {
        // An empty array is skipped without a sound. The integer overload of Random.Range excludes
        // its upper bound, so the index runs from 0 to Length - 1. The pitch is not randomized
        // here, so a death clip plays at whatever pitch the last clip left behind.
        if (deathClips.Length > 0)
        {
            audioSource.Stop();
            audioSource.clip = deathClips[Random.Range(0, deathClips.Length)];
            audioSource.Play();
        }
    }

    private void PlayDrawBowClip()
    {
        if (drawBowClips.Length > 0)
        {
            audioSource.Stop();
            RandomizePitch();

            audioSource.clip = drawBowClips[Random.Range(0, drawBowClips.Length)];
            audioSource.Play();
        }
    }

    private void PlayPickArrowClip()
    {
        if (pickArrowClips.Length > 0)
        {
            audioSource.Stop();
            RandomizePitch();

            audioSource.clip = pickArrowClips[Random.Range(0, pickArrowClips.Length)];
            audioSource.Play();
        }
    }

    private void PlayShootArrowClip()
    {
        if (shootArrowClips.Length > 0)
        {
            audioSource.Stop();
            RandomizePitch();

            audioSource.clip = shootArrowClips[Random.Range(0, shootArrowClips.Length)];
            audioSource.Play();
        }
    }

    private void RandomizePitch()
    {
        // With pitchVariation at 0.2 the pitch falls between 0.8 and 1.2; at 0 every clip plays at
        // normal pitch.
        audioSource.pitch = Random.Range(1f - pitchVariation, 1f + pitchVariation);
    }

    private void SetPaused()
    {
        audioSource.Pause();
    }

    private void SetUnpaused()
    {
        audioSource.UnPause();
    }
    #endregion
}
