/*
 * Keeps the player's Animator in step with gameplay. It listens to instance events from the parent
 * Movement and PlayerInput and to static PlayerController and LevelManager events, and sets the
 * speed, grounded, jumping, dead, attack, damage and reset parameters from them. Animation clips
 * call the Animation Events methods to switch the attack collider and movement and to show the
 * dropped sword. Reset puts every one of these back to the starting state.
 */
using UnityEngine;

public class PlayerAnimation : MonoBehaviour
{
    private Animator animator;
    private PlayerController pc;

    /// <summary>
    /// Set while the game is paused, so that input changes during the pause do not move the speed
    /// parameter.
    /// </summary>
    private bool paused;

    [SerializeField]
    private Renderer droppedSword;
    [SerializeField]
    private Renderer grabbedSword;

    #region Unity Methods
    private void Awake()
    {
        animator = GetComponentInParent<Animator>();
        // Movement and PlayerInput are looked up per instance, but the PlayerController events are
        // static and outlive this object, which is why OnDestroy removes only those and the
        // LevelManager handlers.
        Movement movement = GetComponentInParent<Movement>();
        movement.OnGrounded += SetGrounded;
        movement.OnLeaveGround += UnsetGrounded;
        PlayerInput playerInput = GetComponentInParent<PlayerInput>();
        playerInput.OnXAxisChanged += SetSpeed;
        PlayerController.OnPlayerAttack += SetAttack;
        PlayerController.OnChangeDirection += FlipMesh;
        PlayerController.LoseLife += SetDead;
        PlayerController.LoseShield += SetDamage;
        PlayerController.OnJump += SetJump;
        pc = GetComponentInParent<PlayerController>();
        LevelManager.GameOnPaused += PauseAnimator;
        LevelManager.GameUnPaused += UnpauseAnimator;
        LevelManager.ResetLevel += Reset;

        // The player starts with the sword in hand, and Reset restores the same state.
        droppedSword.enabled = false;
        grabbedSword.enabled = true;
    }

    private void OnDestroy()
    {
        PlayerController.OnPlayerAttack -= SetAttack;
        PlayerController.OnChangeDirection -= FlipMesh;
        PlayerController.LoseLife -= SetDead;
        PlayerController.LoseShield -= SetDamage;
        PlayerController.OnJump -= SetJump;
        LevelManager.GameOnPaused -= PauseAnimator;
        LevelManager.GameUnPaused -= UnpauseAnimator;
        LevelManager.ResetLevel -= Reset;
    }
    #endregion

    #region Animations
    private void SetJump()
    {
        animator.SetBool("jumping", true);
    }

    private void Reset()
    {
        // Clearing dead and firing reset brings the Animator out of death, and EnableMovement
        // gives control back in case an animation event had turned it off.
        animator.SetBool("dead", false);
        animator.SetTrigger("reset");
        EnableMovement();

        droppedSword.enabled = false;
        grabbedSword.enabled = true;
    }

    private void PauseAnimator()
    {
        paused = true;
        animator.speed = 0;
    }

    private void UnpauseAnimator()
    {
        paused = false;
        animator.speed = 1;
    }

    private void SetDead()
    {
        animator.SetBool("dead", true);
    }

    private void SetAttack()
    {
        animator.SetTrigger("attack");
    }

    private void SetSpeed(float xAxis)
    {
        if (!paused)
        {
            // Only the magnitude matters, because facing is handled by FlipMesh. An axis of -0.5
            // sets speed to 0.5.
            animator.SetFloat("speed", Mathf.Abs(xAxis));
        }
    }

    private void SetGrounded()
    {
        animator.SetBool("grounded", true);
        // Landing also clears jumping, which SetJump raised when the jump began.
        animator.SetBool("jumping", false);
    }

    private void UnsetGrounded()
    {
        animator.SetBool("grounded", false);
    }

    private void SetDamage()
    {
        animator.SetTrigger("damage");
        // Movement is re-enabled after a hit, so control comes back even if an animation event had
        // turned it off.
        EnableMovement();
    }

    private void FlipMesh(bool right)
    {
        Quaternion newrotation = transform.localRotation;
        // A positive y is kept when facing right; every other case negates it. For example, y =
        // -0.7 facing right becomes 0.7, and y = 0.7 facing left becomes -0.7.
        newrotation.y = newrotation.y > -newrotation.y && right ? newrotation.y : -newrotation.y;
        transform.localRotation = newrotation;
    }

    public void FlipM()
    {
        Quaternion newrotation = transform.localRotation;
        // Mirrors the mesh every time it is called, whatever the current facing; two calls cancel
        // each other out.
        newrotation.y = -newrotation.y;
        transform.localRotation = newrotation;
    }
    #endregion

    #region Animation Events
    public void StartAttack()
    {
        pc.EnableAttackCollider(true);
    }

    public void StopAttack()
    {
        pc.EnableAttackCollider(false);
    }

    public void DisableMovement()
    {
        pc.SetCanMove(false);
    }

    public void EnableMovement()
    {
        pc.SetCanMove(true);
    }

    public void DropSword()
    {
        droppedSword.enabled = true;
        grabbedSword.enabled = false;
    }
    #endregion
}
