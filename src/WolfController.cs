/*
 * Drives an enemy with no patrol that reacts only while the player is within its Y activation
 * range: inside the attack range it stops and attacks on cooldown, inside the X activation range
 * it runs at the player, and otherwise it stands still. OnEnable caches the player, Movement and
 * Attack and starts SimpleAI, which runs once per frame while alive and not paused. Attacks,
 * turns, runs and death are raised as events for other components, and EnableAttackCollider and
 * SetCanMove let those components open the hit area or hold the wolf in place.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// Father class of wolf. The wolf act as a simple sentry, patrolling but with better attacking active range than other enemies.
/// </summary>
public class WolfController : EnemyController {

    /// <summary>
    /// Both activation distances are compared with strict less-than, while the attack distances
    /// allow equality.
    /// </summary>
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
    private Transform target;

    private Movement mov;
    private Attack atk;
    [SerializeField]
    private bool facingRight;
    private float timeCount;
    /// <summary>
    /// Changed only when a handler is attached, so OnStartRunning and OnStopRunning each fire once
    /// per change of mode rather than every frame.
    /// </summary>
    private bool isRunning;
    private bool isDead;
    private bool canMove = true;

    public event StandardDelegate OnStartRunning;
    public event StandardDelegate OnStopRunning;
    public event StandardDelegate OnDie;
    public event StandardDelegate OnAttack;
    public event BoolDelegate OnFlip;

    // Use this for initialization
    void OnEnable() {
        target = GameObject.FindGameObjectWithTag("Player").transform;
        mov = GetComponent<Movement>();
        atk = GetComponent<Attack>();

        // Starting the counter full means the first frame inside attack range attacks immediately.
        timeCount = attackCooldown;
        StartCoroutine(SimpleAI());
    }

    IEnumerator SimpleAI() {
        while (!isDead) {
            if (!paused) {
                var currentXDistance = Mathf.Abs(target.position.x - transform.position.x);
                var currentYDistance = Mathf.Abs(target.position.y - transform.position.y);

                // Grows without limit; only whether it has reached attackCooldown matters.
                timeCount += Time.deltaTime;
                // The Y gate comes first: with the player 2 units above and yActivationDistance 2,
                // the wolf stops whatever the X gap is.
                if (currentYDistance < yActivationDistance) {
                    if (currentXDistance <= xAttackDistance && currentYDistance <= yAttackDistance) {
                        if (timeCount >= attackCooldown) {
                            timeCount = 0f;
                            // OnAttack is raised only if a handler exists, but the cooldown
                            // restarts either way.
                            if (OnAttack != null) {
                                OnAttack();
                            }
                        } else if (facingRight != target.position.x > transform.position.x) {
                            facingRight = !facingRight;
                            // This turn passes the new facing to FlipCollider, while the chase
                            // turn uses the parameterless call.
                            atk.FlipCollider(facingRight);
                            if (OnFlip != null) {
                                OnFlip(facingRight);
                            }
                        }

                        // Every frame in attack range ends with the wolf stopped and any run
                        // ended, the attacking frame included.
                        mov.Move(0f);
                        if (isRunning && OnStopRunning != null) {
                            OnStopRunning();
                            isRunning = false;
                        }
                    } else if (currentXDistance < xActivationDistance && canMove) {
                        // Chases straight at the player's position each frame, turning when the
                        // player is on the other side.
                        mov.Move(target.position);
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
                    } else {
                        mov.Move(0f);
                        if (isRunning && OnStopRunning != null) {
                            OnStopRunning();
                            isRunning = false;
                        }
                    }
                } else {
                    mov.Move(0f);
                    if (isRunning && OnStopRunning != null) {
                        OnStopRunning();
                        isRunning = false;
                    }
                }
            }
            yield return 0;
        }
        // HitEnemy stops the coroutine before setting isDead, so on death the body is stopped by
        // HitEnemy's own Move(0f) call.
        mov.Move(0f);
    }
    public void SetCanMove(bool canMove) {
        this.canMove = canMove;
    }
    protected override void ResetPosition() {
        // Flags are cleared before the base reset reactivates the object; StopAllCoroutines then
        // ends the old loop, any dissolve and any loop started by reactivation, leaving one fresh
        // loop.
        isDead = false;
        canMove = true;
        base.ResetPosition();
        GetComponentInChildren<Collider>().enabled = true;
        StopAllCoroutines();
        StartCoroutine(SimpleAI());
    }
    public override void Pause(bool pause) {
        mov.Pause(pause);
        base.Pause(pause);
    }
    /// <summary>
    /// Kills the wolf and dissolves this instance.
    /// </summary>
    public override void HitEnemy() {
        if (!isDead) {
            // Ends the AI loop at once, before the dissolve coroutine is started, so the dissolve
            // still runs.
            StopAllCoroutines();
            mov.Move(0f);
            atk.DisableAttackCollider();
            isDead = true;
            if (OnDie != null)
                OnDie();
            GetComponentInChildren<Collider>().enabled = false;
            this.Dissolve();
        }
    }
    /// <summary>
    /// Enable or disable the attack collider to activate the attack animation.
    /// </summary>
    /// <returns>Void</returns>
    /// <param name="enable">If set to <c>true</c> enabled.</param>
    public void EnableAttackCollider(bool enable) {
        if (enable) {
            atk.EnableAttackCollider();
        } else {
            atk.DisableAttackCollider();
        }
    }

}
