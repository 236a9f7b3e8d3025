/*
 * Drives the wolf's Animator from the WolfController's die, run, attack and flip events and from
 * the LevelManager pause, unpause and reset events. Animation clips call the Animation Events
 * methods back at chosen frames to switch the controller's attack collider and movement on or off.
 */
using UnityEngine;

public class WolfAnimation : MonoBehaviour
{
    private Animator animator;
    private WolfController wc;

    #region Unity Methods
    private void Awake()
    {
        animator = GetComponentInParent<Animator>();
        wc = GetComponentInParent<WolfController>();

        wc.OnDie += SetDead;
        wc.OnStartRunning += SetRunning;
        wc.OnStopRunning += UnsetRunning;
        wc.OnAttack += SetAttack;
        wc.OnFlip += FlipMesh;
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
        // Running is cleared along with the reset trigger, so the running flag from before the
        // reset does not carry over.
        animator.SetBool("running", false);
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
        // This is true only for a negative y: facing right with a negative y keeps it, and every
        // other case negates it. For example, y = 0.7 facing right becomes -0.7. The wolf mesh
        // uses the same sign as the orc and mutant meshes.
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
    public void StartAttack()
    {
        wc.EnableAttackCollider(true);
    }

    public void StopAttack()
    {
        wc.EnableAttackCollider(false);
    }

    /// <summary>
    /// Clips call this by name to freeze the wolf during parts of an animation; EnableMovement has
    /// to follow, or the controller stays unable to move.
    /// </summary>
    public void DisableMovement()
    {
        wc.SetCanMove(false);
    }

    public void EnableMovement()
    {
        wc.SetCanMove(true);
    }
    #endregion
    #endregion
}
