/*
 * Turns archer gameplay into animation and back again. Awake subscribes to the parent
 * ArcherController's die, attack and flip events and to the static LevelManager pause, unpause and
 * reset events, and maps each one to an Animator parameter or to the mesh rotation. Animation
 * events call ShootArrow, PickArrow and DrawBow, which raise this class's own events so that
 * listeners such as the archer audio keep to the clip timing.
 */
using UnityEngine;

public class ArcherAnimation : MonoBehaviour
{
    #region Attributes
    private Animator animator;
    private ArcherController ac;

    public event StandardDelegate OnPickArrow;
    public event StandardDelegate OnDrawBow;
    public event StandardDelegate OnShootArrow;
    #endregion

    #region Unity Methods
    private void Awake()
    {
        // Both lookups walk up the parent chain, so this object has to sit under one that holds an
        // Animator and an ArcherController; if either is missing, the subscriptions below throw.
        animator = GetComponentInParent<Animator>();
        ac = GetComponentInParent<ArcherController>();

        ac.OnDie += SetDead;
        ac.OnStartAttack += SetAttack;
        ac.OnStopAttack += UnsetAttack;
        ac.OnFlip += FlipMesh;
        LevelManager.GameOnPaused += PauseAnimator;
        LevelManager.GameUnPaused += UnpauseAnimator;
        LevelManager.ResetLevel += SetReset;
    }

    /// <summary>
    /// Only the static LevelManager events are removed here, because a static event would otherwise
    /// keep calling this destroyed object.
    /// </summary>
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
        newrotation.y = newrotation.y > -newrotation.y && right ? newrotation.y : -newrotation.y;
        transform.localRotation = newrotation;
    }

    private void SetAttack()
    {
        animator.SetBool("attacking", true);
    }

    private void UnsetAttack()
    {
        animator.SetBool("attacking", false);
    }

    private void SetDead()
    {
        animator.SetTrigger("die");
    }

    public void ShootArrow()
    {
        // The controller fires the arrow before listeners hear about it, so the shoot sound starts
        // after the arrow exists.
        ac.ShootArrow();
        if (OnShootArrow != null)
        {
            OnShootArrow();
        }
    }

    public void PickArrow()
    {
        if (OnPickArrow != null)
        {
            OnPickArrow();
        }
    }

    public void DrawBow()
    {
        if (OnDrawBow != null)
        {
            OnDrawBow();
        }
    }
    #endregion
}
