/*
 * Links an ArmorController and an Animator found on this object or a parent. Die and attack events
 * set Animator triggers, and flip events turn this transform; the level's pause, unpause and reset
 * events freeze, resume or reset the Animator. Clip animation events call the public methods,
 * which pass attack-collider and movement switches back to the controller.
 */
using UnityEngine;

/// <summary>
/// Drives the armor Animator from ArmorController events.
/// </summary>
public class ArmorAnimation : MonoBehaviour
{
    private Animator animator;
    private ArmorController ac;

    #region Unity Methods
    private void Awake()
    {
        animator = GetComponentInParent<Animator>();
        ac = GetComponentInParent<ArmorController>();

        // If no ArmorController is found on this object or above it, ac is null and this
        // subscription throws.
        ac.OnDie += SetDead;
        ac.OnAttack += SetAttack;
        ac.OnFlip += FlipMesh;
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
    #endregion

    #region Class Method
    private void Reset()
    {
        animator.SetTrigger("reset");
    }

    private void PauseAnimator()
    {
        animator.speed = 0;
    }

    private void UnpauseAnimator()
    {
        // Speed goes back to 1, not to whatever speed the Animator had before pausing.
        animator.speed = 1;
    }

    private void FlipMesh(bool right)
    {
        Quaternion newrotation = transform.localRotation;
        // Worked cases: y = 0.7 turned right stays 0.7 and turned left becomes -0.7, while y =
        // -0.7 turned right becomes 0.7.
        newrotation.y = newrotation.y > -newrotation.y && right ? newrotation.y : -newrotation.y;
        transform.localRotation = newrotation;
    }

    #region Animations
    private void SetDead()
    {
        animator.SetTrigger("die");
    }

    private void SetAttack()
    {
        animator.SetTrigger("attack");
    }
    #endregion

    #region Animation Events
    public void StartAttack()
    {
        ac.EnableAttackCollider(true);
    }

    public void StopAttack()
    {
        ac.EnableAttackCollider(false);
    }

    public void DisableMovement()
    {
        ac.SetCanMove(false);
    }

    public void EnableMovement()
    {
        ac.SetCanMove(true);
    }
    #endregion
    #endregion
}
