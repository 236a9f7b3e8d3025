/*
 * Animates the lever. It sets the Activate trigger when the child ColliderLever raises
 * activateLever and sets Reset on level reset. On pause and unpause it sets the Animator's speed
 * to 0 or 1.
 */
using UnityEngine;

public class LeverAnimator : MonoBehaviour
{
    private Animator animator;
    private ColliderLever cl;

    private void Awake()
    {
        animator = GetComponentInParent<Animator>();
        cl = GetComponentInChildren<ColliderLever>();
        // Needs a ColliderLever on a child, or cl is null here.
        cl.activateLever += ActivateAnimation;

        LevelManager.GameOnPaused += PauseAnimator;
        LevelManager.GameUnPaused += UnpauseAnimator;
        LevelManager.ResetLevel += Reset;
    }

    private void OnDestroy()
    {
        LevelManager.GameOnPaused -= PauseAnimator;
        LevelManager.GameUnPaused -= UnpauseAnimator;
        LevelManager.ResetLevel -= Reset;
    }

    private void Reset()
    {
        animator.SetTrigger("Reset");
    }

    private void ActivateAnimation()
    {
        animator.SetTrigger("Activate");
    }

    void PauseAnimator()
    {
        animator.speed = 0;
    }

    void UnpauseAnimator()
    {
        animator.speed = 1;
    }

}
