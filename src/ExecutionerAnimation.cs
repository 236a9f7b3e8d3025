/*
 * Drives the executioner's Animator from the ExecutionerController's die, attack and flip events
 * and from the LevelManager pause, unpause and reset events. Animation clips call the Animation
 * Events methods at chosen frames to switch the controller's attack collider and movement on or
 * off. DropAxe swaps two renderers so the axe appears to be released, and SetReset puts it back in
 * hand.
 */
using UnityEngine;

public class ExecutionerAnimation : MonoBehaviour
{
    private Animator animator;
    private ExecutionerController ec;

    /// <summary>
    /// Only one of these two renderers is meant to be visible at a time: DropAxe shows the released
    /// axe and SetReset shows the axe in hand.
    /// </summary>
    [SerializeField]
    private MeshRenderer axeReleased;
    [SerializeField]
    private MeshRenderer axeHanded;

    #region Unity Methods
    private void Awake()
    {
        animator = GetComponentInParent<Animator>();
        ec = GetComponentInParent<ExecutionerController>();

        ec.OnDie += SetDead;
        ec.OnAttack += SetAttack;
        ec.OnFlip += FlipMesh;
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
        animator.SetTrigger("reset");
        axeHanded.enabled = true;
        axeReleased.enabled = false;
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
        // y > -y is true only for a positive y. Facing right with a positive y keeps it, and every
        // other case negates it. For example, y = -0.7 facing right becomes 0.7. Negating one
        // component leaves the quaternion's length unchanged.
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
        animator.SetTrigger("death");
    }

    private void SetAttack()
    {
        animator.SetTrigger("attack");
    }
    #endregion

    #region Animation Events
    /// <summary>
    /// The clips find these methods by name, so renaming one breaks its animation event without any
    /// compile error.
    /// </summary>
    public void StartAttack()
    {
        ec.EnableAttackCollider(true);
    }

    public void StopAttack()
    {
        ec.EnableAttackCollider(false);
    }

    public void DisableMovement()
    {
        ec.SetCanMove(false);
    }

    public void EnableMovement()
    {
        ec.SetCanMove(true);
    }

    public void DropAxe()
    {
        axeHanded.enabled = false;
        axeReleased.enabled = true;
    }
    #endregion
    #endregion
}
