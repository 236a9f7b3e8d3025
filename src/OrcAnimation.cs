/*
 * Drives the orc's Animator from the OrcController's die, run, attack and flip events and from the
 * LevelManager pause, unpause and reset events. Animation clips call the Animation Events methods
 * back at chosen frames to switch the controller's attack collider, its movement, a particle
 * effect and that effect's collider on or off.
 */
using UnityEngine;

public class OrcAnimation : MonoBehaviour
{
    private Animator animator;
    private OrcController oc;

    #region Unity Methods
    private void Awake()
    {
        animator = GetComponentInParent<Animator>();
        oc = GetComponentInParent<OrcController>();

        oc.OnDie += SetDead;
        oc.OnStartRunning += SetRunning;
        oc.OnStopRunning += UnsetRunning;
        oc.OnAttack += SetAttack;
        oc.OnFlip += FlipMesh;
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
        // Running is cleared next to the reset trigger, so the running flag from before the reset
        // does not carry over.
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
        // other case negates it. For example, y = 0.7 facing right becomes -0.7, while y = -0.7
        // facing left becomes 0.7.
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
        oc.EnableAttackCollider(true);
    }

    public void StopAttack()
    {
        oc.EnableAttackCollider(false);
    }

    public void DisableMovement()
    {
        oc.SetCanMove(false);
    }

    public void EnableMovement()
    {
        oc.SetCanMove(true);
    }

    /// <summary>
    /// The particle effect and its collider are switched by separate events, so a clip can show the
    /// effect on frames where it does not yet hit anything.
    /// </summary>
    public void EnableParticles()
    {
        oc.EnableParticles(true);
    }

    public void DisableParticles()
    {
        oc.EnableParticles(false);
    }

    public void EnablePSCollider()
    {
        oc.EnableParticleCollider(true);
    }

    public void DisablePSCollider()
    {
        oc.EnableParticleCollider(false);
    }
    #endregion
    #endregion
}
