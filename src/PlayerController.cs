/*
 * Connects PlayerInput events to Movement and Attack and tracks the player's alive, shield and
 * permission flags. Input handlers store the horizontal value and trigger jumps and attacks, and
 * Update forwards that value to Movement on each unpaused frame. Level, menu and game-over events
 * pause both this controller and Movement, and a level reset restores the start position and every
 * flag. HitPlayer is the damage entry point: a shield absorbs one hit, otherwise the player is
 * disabled and LoseLife is raised.
 */
using System.Collections;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    #region Events
    public static event StandardDelegate LoseShield; 
    public static event StandardDelegate LoseLife;
    public static event BoolDelegate OnChangeDirection;

    public static event StandardDelegate OnPlayerAttack;
    public static event StandardDelegate OnJump;
    #endregion Events

    #region Parameters
    [SerializeField]
    [Tooltip("Elapsed time between each attack")]
    private float attackCooldown = 0.5f;
    [SerializeField]
    private bool startFacingRight;
    [SerializeField]
    private bool godMode;
    #endregion Parameters

    #region Flags
    private bool canMove = true, canAttack = true, canJump = true, alive = true;
    #endregion Flags

    /// <summary>
    /// Raises OnChangeDirection and flips the attack collider only on a real change; the field is
    /// stored either way.
    /// </summary>
    public bool FacingRight {
        get { return facingRight; }
        protected set {
            if (value != facingRight)
            {
                if (OnChangeDirection != null)
                    OnChangeDirection(value);
                atk.FlipCollider(value);
            }
            facingRight = value;
        }
    }

    bool facingRight, itemShield, paused;
    float horizontal;
    float timeCount;

    Vector3 initPosition;

    Movement mov;
    Attack atk;
    Collider col;

    void Awake () 
    {
        initPosition = transform.position;
        PlayerInput input = GetComponent<PlayerInput>();
        
        input.OnXAxisChanged += RefreshHorizontalValue;

        input.OnJumpButtonDown += SetJumpButtonPressed;
        input.OnJumpButtonUp += UnsetJumpButtonPressed;

        input.OnAttackButtonDown += BeginAttack;

        LevelManager.GetShield += GotShield;
        LevelManager.ResetLevel += ResetPosition;

        LevelManager.GameOnPaused += Pause;
        LevelManager.GameUnPaused += UnPause;

        Menu.GameOnPaused += Pause;
        Menu.GameUnPaused += UnPause;

        LevelManager.GameOverActivate += Pause;
        LevelManager.GameOverDesactivate += UnPause;

        mov = GetComponent<Movement>();
        // atk must be assigned before FacingRight is set below, because the setter calls it
        // whenever the value differs from the default false.
        atk = GetComponent<Attack>();
        // Starting the counter at the cooldown allows the first attack at once.
        timeCount = attackCooldown; 
        FacingRight = startFacingRight;
        col = GetComponentInChildren<Collider>();
    }

    void OnDestroy()
    {
        LevelManager.GetShield -= GotShield;
        LevelManager.ResetLevel -= ResetPosition;

        LevelManager.GameOnPaused -= Pause;
        LevelManager.GameUnPaused -= UnPause;

        Menu.GameOnPaused -= Pause;
        Menu.GameUnPaused -= UnPause;

        LevelManager.GameOverActivate -= Pause;
        LevelManager.GameOverDesactivate -= UnPause;
    }

    void ResetPosition ()
    {
        transform.position = initPosition;
        itemShield = false;
        canMove = true;
        canAttack = true;
        canJump = true;
        alive = true;
        col.enabled = true;
        EnableAttackCollider(false);
    }

    void GotShield ()
    {
        itemShield = true;
    }

    public void HitPlayer()
    {
        // Hits are ignored in godMode and once the player is already dead.
        if (alive && !godMode)
        {
            if (itemShield)
            {
                itemShield = false;
                LoseShield();
            }
            else
            {
                // Clearing these flags blocks moving, jumping and attacking until ResetPosition
                // sets them again; disabling the collider stops rays and triggers from finding the
                // player.
                canJump = false;
                canAttack = false;
                canMove = false;
                alive = false;
                if (LoseLife != null)
                    LoseLife();
                col.enabled = false;
            }
        }
    }

    public void HitPlayer(bool lookRight)
    {
        FacingRight = lookRight;
        HitPlayer();
    }

    void BeginAttack()
    {
        // A new attack starts only after the previous AttackCo has counted up to the cooldown.
        if (timeCount >= attackCooldown && !paused && canAttack)
            StartCoroutine(AttackCo());
    }

    IEnumerator AttackCo()
    {
        if (OnPlayerAttack != null)
            OnPlayerAttack();

        timeCount = 0;
        while (timeCount < attackCooldown)
        {
            timeCount += Time.deltaTime;
            yield return 0;
        }
    }

    void Pause()
    {
        Pause(true);
    }

    void UnPause()
    {
        Pause(false);
    }

    void Update()
    {
        if (!paused)
            HandleInput();
    }

    void Pause(bool pause)
    {
        mov.Pause(pause);
        paused = pause;
    }

    void HandleInput()
    {
        // Passing 0 when movement is blocked stops the horizontal force instead of leaving the
        // last value in Movement.
        mov.Move(canMove ? horizontal : 0);
        // Facing changes only on nonzero input, so the player keeps the last direction when the
        // stick is centered.
        if (horizontal != 0 && canMove)
            FacingRight = horizontal > 0;
    }

    void SetJumpButtonPressed()
    {
        if (!paused && canJump)
        {
            // Movement still refuses if it has not touched ground since the last jump, but OnJump
            // is raised either way.
            mov.Jump(true);
            if (OnJump != null)
                OnJump();
        }
    }

    void UnsetJumpButtonPressed()
    {
        // Releasing the button lets Movement cut the jump curve short.
        if (!paused)
            mov.StopJump();
    }

    public void SetCanMove(bool canMove)
    {
        this.canMove = canMove;
    }

    public void EnableAttackCollider (bool enable)
    {
        if (enable)
            atk.EnableAttackCollider();
        else
            atk.DisableAttackCollider();
    }

    void RefreshHorizontalValue(float value)
    {
        horizontal = value;
    }
}
