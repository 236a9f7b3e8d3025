/*
 * Drives the mutant's Animator from the MutantController's die, run, attack and flip events, from
 * the parent Movement's ground events, and from the LevelManager pause, unpause and reset events.
 * Animation clips call the Animation Events methods to switch the controller's attack collider and
 * movement on or off.
 */
using UnityEngine;

public class MutantAnimation : MonoBehaviour
{
    private Animator animator;
    private MutantController mc;

    #region Unity Methods
    private void Awake()
    {
        animator = GetComponentInParent<Animator>();
        mc = GetComponentInParent<MutantController>();

        mc.OnDie += SetDead;
        mc.OnStartRunning += SetRunning;
        mc.OnStopRunning += UnsetRunning;
        mc.OnAttack += SetAttack;
        mc.OnFlip += FlipMesh;
        Movement movement = GetComponentInParent<Movement>();
        // Leaving the ground sets jumping and landing clears it, so the jumping flag follows
        // ground contact from Movement rather than a jump command.
        movement.OnGrounded += UnsetJumping;
        movement.OnLeaveGround += SetJumping;
        LevelManager.GameOnPaused += PauseAnimator;
        LevelManager.GameUnPaused += UnpauseAnimator;
        LevelManager.ResetLevel += SetReset;
    }

    private void OnDestroy()
    {
        LevelManager.GameOnPaused -= PauseAnimator;
        LevelManager.GameUnPaused -= UnpauseAnimator;
        LevelManager.ResetLevel -= SetReset;
    }
    #endregion

    #region Class Method
    private void SetReset()
    {
        // Running is cleared along with the reset trigger, so the running flag from before the
        // reset does not carry over.
        animator.SetBool("running", false);
        animator.SetTrigger("reset");
    }

    private void SetJumping()
    {
        animator.SetBool("jumping", true);
    }

    private void UnsetJumping()
    {
        animator.SetBool("jumping", false);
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
        // The test is y < -y, which is true only for a negative y. Facing right with a negative y
        // keeps it, and every other case negates it. For example, y = 0.7 facing right becomes
        // -0.7, so this mesh's right-facing sign is the opposite of the archer's.
        newrotation.y = newrotation.y < -newrotation.y && right ? newrotation.y : -newrotation.y;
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
    /// Called from animation clips by name, so the collider is only live during the frames that the
    /// clip marks.
    /// </summary>
    public void StartAttack()
    {
        mc.EnableAttackCollider(true);
    }

    public void StopAttack()
    {
        mc.EnableAttackCollider(false);
    }

    public void DisableMovement()
    {
        mc.SetCanMove(false);
    }

    public void EnableMovement()
    {
        mc.SetCanMove(true);
    }
    #endregion
    #endregion
}
