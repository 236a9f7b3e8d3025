/*
 * Drives an enemy whose mode is chosen each frame in priority order: attack when the player is
 * inside the attack range, chase and possibly jump inside the larger activation range, otherwise
 * patrol between two X bounds. Awake caches Movement, tracks whether the body is airborne through
 * its grounded and leave-ground events, caches every child collider and fixes the patrol bounds
 * once; OnEnable finds the player and starts ComplexAI. Attacks, runs, jumps, turns and death are
 * announced through events, and EnableAttackCollider, SetCanMove and SetCanJump feed back into
 * speed, movement and jumping.
 */
using System;
using UnityEngine;
using System.Collections;
/// <summary>
/// Father class of mutant. The AI of this enemy is based on the movement of the player.
/// </summary>
public class MutantController : EnemyController {

    [SerializeField]
    private float xStartPosition, xEndPosition = 10f;
    [SerializeField]
    [Tooltip("Leave 0 to mantain X Start Position and X End Position")]
    private float newStartEndPosition;

    [SerializeField]
    private float xActivationDistance;
    [SerializeField]
    private float yActivationDistance;

    [SerializeField]
    [Tooltip("How close needs the player to be to attack (X axis)")]
    private float xAttackDistance;
    [SerializeField]
    [Tooltip("How close needs the player to be to attack (Y axis)")]
    private float yAttackDistance;
    [SerializeField]
    [Tooltip("How many seconds to attack again")]
    private float attackCooldown;

    [SerializeField]
    private float runningSpeed = 7f;
    [SerializeField]
    private float walkingSpeed = 2f;

    [SerializeField]
    private bool facingRight;
    
    private Transform target;
    private Movement mov;
    private Attack atk;
    private float timeCount;
    [SerializeField]
    private bool isRunning;
    private bool isDead;
    /// <summary>
    /// Jumping stays off until SetCanJump enables it, and every reset turns it off again.
    /// </summary>
    private bool canJump;
    private bool jumping;
    private bool canMove = true;
    /// <summary>
    /// Mirrors the attack collider state from EnableAttackCollider; while true, the chase uses
    /// walking speed instead of running speed.
    /// </summary>
    private bool attacking;

    private Vector3 lastPos;

    /// <summary>
    /// Holds all child colliders, so death and reset switch every one of them rather than only the
    /// first.
    /// </summary>
    private Collider[] cols;

    public event StandardDelegate OnStartRunning;
    public event StandardDelegate OnStopRunning;
    public event StandardDelegate OnDie;
    public event StandardDelegate OnAttack;
    public event StandardDelegate OnJump;
    public event BoolDelegate OnFlip;

    // Use this for initialization
    void OnEnable() {
        target = GameObject.FindGameObjectWithTag("Player").transform;
        atk = GetComponent<Attack>();

        timeCount = attackCooldown;
        StartCoroutine(ComplexAI());
    }
    void SetNewPos() {
        if (!Mathf.Approximately(newStartEndPosition, 0f)) {
            xStartPosition = transform.position.x;
            xEndPosition = transform.position.x + newStartEndPosition;
        }
    }
    protected override void Awake() {
        base.Awake();
        // Movement is fetched here, not in OnEnable, because its events are subscribed straight
        // away.
        mov = GetComponent<Movement>();
        mov.OnGrounded += Grounded;
        mov.OnLeaveGround += LeaveGround;
        cols = GetComponentsInChildren<Collider>();
        // Runs only once, so the patrol bounds stay fixed across later enables and resets.
        SetNewPos();
    }
    void LeaveGround() {
        jumping = true;
    }
    void Grounded() {
        jumping = false;
    }

    IEnumerator ComplexAI() {
        float currentTargetXPos = xStartPosition;
        Vector3 dest = transform.position;
        dest.x = xStartPosition;
        while (!isDead) {
            if (!paused) {
                // Clamped so the counter never passes attackCooldown; it starts full, so the first
                // frame in range still attacks at once.
                timeCount = Mathf.Min(timeCount + Time.deltaTime, attackCooldown);
                var currentXDistance = Mathf.Abs(target.position.x - transform.position.x);
                var currentYDistance = Mathf.Abs(target.position.y - transform.position.y);

                //Attack AI part
                if (currentXDistance <= xAttackDistance && currentYDistance <= yAttackDistance) {
                    if (timeCount >= attackCooldown) {
                        timeCount = 0f;
                        mov.Move(0f);
                        OnAttack();
                    } else if (facingRight != target.position.x > transform.position.x)
                    {
                        facingRight = !facingRight;
                        atk.FlipCollider();
                        if (OnFlip != null) {
                            OnFlip(facingRight);
                        }
                    }//Jump-attack AI part
                } else if (currentXDistance < xActivationDistance && currentYDistance < yActivationDistance && canMove) {
                    // Chase steps are skipped while airborne, so speed, facing and jumping stay as
                    // they were until Movement reports landing.
                    if (!jumping) {
                        if(attacking)
                            mov.SetSpeed(walkingSpeed);
                        else
                            mov.SetSpeed(runningSpeed);
                        // Inside the activation range but within xAttackDistance on X, the mutant
                        // holds still; this happens when the player is close on X but too far on Y
                        // to attack.
                        if (currentXDistance > xAttackDistance) {
                            mov.Move(target.position);
                        }
                        if (facingRight != target.position.x > transform.position.x) {
                            facingRight = !facingRight;
                            atk.FlipCollider();
                            if (OnFlip != null) {
                                OnFlip(facingRight);
                            }
                        }
                        if (!isRunning && OnStartRunning != null) {
                            OnStartRunning();
                            isRunning = true;
                        }
                        // Jumps only when the player is more than 3 units above: a player at y 5
                        // and a mutant at y 1.5 give 3.5 and trigger it, while a player below
                        // never does.
                        if ((target.position.y - transform.position.y) > 3f && canJump) {
                            mov.Jump(true);
                            if (OnJump != null)
                                OnJump();
                        }
                    }
                } else if (canMove) { //Patroll part
                    // Leaving the chase raises OnStopRunning once before patrolling resumes.
                    if (isRunning && OnStopRunning != null) {
                        OnStopRunning();
                        isRunning = false;
                    }
                    // Same tenth-truncated arrival test as the other patrollers: the target counts
                    // as reached once X falls in its 0.1 band.
                    if ((int)(transform.position.x*10f) == (int) (currentTargetXPos*10f))
                    {
                        currentTargetXPos = (currentTargetXPos == xStartPosition) ? xEndPosition : xStartPosition;
                        dest.x = currentTargetXPos;
                    }
                    // Patrol always sets walking speed, undoing the running speed left by the
                    // chase.
                    mov.SetSpeed(walkingSpeed);
                    mov.Move(dest);
                    if (facingRight != currentTargetXPos > transform.position.x) {
                        facingRight = !facingRight;
                        atk.FlipCollider();
                        if (OnFlip != null) {
                            OnFlip(facingRight);
                        }
                    }
                }
            }
            yield return 0;
        }
    }
    public void SetCanMove(bool canMove) {
        this.canMove = canMove;
    }
    protected override void ResetPosition() {
        base.ResetPosition();
        isDead = false;
        canMove = true;
        // After a reset, jumping needs another SetCanJump call.
        canJump = false;
        isRunning = false;
        jumping = false;
        attacking = false;
        // Closes the attack collider in case death or reset cut an attack short.
        atk.DisableAttackCollider();
        Array.ForEach(cols, x => x.enabled = true);

        // Ends the old AI loop and any dissolve still running before a fresh loop starts.
        StopAllCoroutines();
        StartCoroutine(ComplexAI());
    }
    public override void Pause(bool pause) {
        mov.Pause(pause);
        base.Pause(pause);
    }

    /// <summary>
    /// Kills the mutant and dissolves this instance.
    /// </summary>
    public override void HitEnemy() {
        // The guard makes death happen once per life; every cached collider is disabled so the
        // corpse stops colliding while it dissolves.
        if (!isDead) {
            mov.Move(0f);
            atk.DisableAttackCollider();
            isDead = true;
            if (OnDie != null)
                OnDie();
            Array.ForEach(cols, x => x.enabled = false);
            this.Dissolve();
        }
    }
    /// <summary>
    /// Enables the attack collider.
    /// </summary>
    /// <param name="enable">If set to <c>true</c> enable.</param>
    public void EnableAttackCollider(bool enable) {
        if (enable) {
            atk.EnableAttackCollider();
        } else {
            atk.DisableAttackCollider();
        }
        // Recorded after the collider change; the chase branch reads it to choose walking over
        // running speed.
        attacking = enable;
    }
    public void SetCanJump(bool canJump) {
        this.canJump = canJump;
    }
}
