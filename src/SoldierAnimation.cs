/*
 * Drives the soldier's Animator from the SoldierController's die, attack and flip events and from
 * the LevelManager pause, unpause and reset events. Animation clips call the Animation Events
 * methods back to switch the controller's attack collider and movement on or off.
 */
using UnityEngine;

public class SoldierAnimation : MonoBehaviour
{
    private Animator animator;
    private SoldierController sc;

    #region Unity Methods
    private void Awake()
    {
        animator = GetComponentInParent<Animator>();
        sc = GetComponentInParent<SoldierController>();

        sc.OnDie += SetDead;
        sc.OnAttack += SetAttack;
        sc.OnFlip += FlipMesh;
        LevelManager.GameOnPaused += PauseAnimator;
        LevelManager.GameUnPaused += UnpauseAnimator;
        LevelManager.ResetLevel += Reset;

        // The running flag is raised as soon as the object wakes, so the soldier is in its run
        // state from the start; nothing in this class clears it.
        SetRunning();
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
        // Unlike the reset in the wolf, orc and mutant components, this one leaves running set,
        // which fits a soldier that is always running.
        animator.SetTrigger("reset");
    }

    private void PauseAnimator()
    {
        animator.speed = 0;
    }

    private void UnpauseAnimator()
    {
        animator.speed = 1;
    }

    private void FlipMesh(bool right)
    {
        Quaternion newrotation = transform.localRotation;
        // A positive y is kept when facing right, and every other case negates it. For example, y
        // = -0.7 facing right becomes 0.7.
        newrotation.y = newrotation.y > -newrotation.y && right ? newrotation.y : -newrotation.y;
        transform.localRotation = newrotation;
    }

    #region Animations
    private void SetRunning()
    {
        animator.SetBool("running", true);
    }

    private void UnsetRunning()
    {
        animator.SetBool("running", false);
    }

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
    /// <summary>
    /// Called by name from the attack clip, so the hitbox is only active between the frames of this
    /// event and StopAttack.
    /// </summary>
    public void StartAttack()
    {
        sc.EnableAttackCollider(true);
    }

    public void StopAttack()
    {
        sc.EnableAttackCollider(false);
    }

    public void DisableMovement()
    {
        sc.SetCanMove(false);
    }

    public void EnableMovement()
    {
        sc.SetCanMove(true);
    }
    #endregion
    #endregion
}
