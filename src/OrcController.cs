/*
 * Drives an enemy that has no patrol and reacts only while the player is within its Y activation
 * range: inside the attack range it stops and attacks on cooldown, inside the X activation range
 * it runs toward the player, and otherwise it stands still. OnEnable caches the player, Movement
 * and Attack and starts SimpleAI, which runs once per frame until death and then stops the body.
 * Besides the attack collider, the orc owns a particle effect and a separate particle collider
 * that other components switch through public methods; the effect's local X is mirrored whenever
 * the orc turns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;

/// <summary>
/// Father class of orc. The AI of the orc is based on the movement of the player.
/// </summary>
public class OrcController : EnemyController {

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
    /// <summary>
    /// Effect object whose local X FlipParticles mirrors on each turn; ResetPosition hides it.
    /// </summary>
    [SerializeField]
    private GameObject particleSystem;
    /// <summary>
    /// A separate collider object switched by EnableParticleCollider, apart from the Attack
    /// component's collider.
    /// </summary>
    [SerializeField]
    private GameObject particleCollider;
    private Transform target;
    [SerializeField]
    private bool facingRight;

    private Movement mov;
    private Attack atk;
    private float timeCount;
    /// <summary>
    /// Changed only when a handler is attached, so each running event fires once per change of mode
    /// rather than every frame.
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
                // The Y gate comes first: with the player at or beyond yActivationDistance
                // vertically, the orc stops whatever the X gap is.
                if (currentYDistance < yActivationDistance) {
                    if (currentXDistance <= xAttackDistance && currentYDistance <= yAttackDistance)
                    {
                        // OnAttack is raised only if a handler exists, but the cooldown restarts
                        // either way.
                        if (timeCount >= attackCooldown)
                        {
                            timeCount = 0f;
                            if (OnAttack != null)
                            {
                                OnAttack();
                            }
                        } else if (facingRight != target.position.x > transform.position.x) {
                            facingRight = !facingRight;
                            // This turn passes the new facing to FlipCollider, while the chase
                            // turn below uses the parameterless call.
                            atk.FlipCollider(facingRight);
                            if (OnFlip != null) {
                                OnFlip(facingRight);
                            }
                            FlipParticles();
                        }

                        // Every frame in attack range ends with the orc stopped and any run ended,
                        // the attacking frame included.
                        mov.Move(0f);
                        if (isRunning && OnStopRunning != null) {
                            OnStopRunning();
                            isRunning = false;
                        }
                    } else if (currentXDistance < xActivationDistance && canMove) {
                        // Chases straight at the player's position; the facing check and particle
                        // mirroring follow the move.
                        mov.Move(target.position);
                        if (facingRight != target.position.x > transform.position.x) {
                            facingRight = !facingRight;
                            atk.FlipCollider();
                            if (OnFlip != null) {
                                OnFlip(facingRight);
                            }
                            FlipParticles();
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
        // Reached when isDead ends the loop; HitEnemy does not stop the body itself and relies on
        // this call.
        mov.Move(0f);
    }
    public void SetCanMove(bool canMove) {
        this.canMove = canMove;
    }
    protected override void ResetPosition() {
        // Stopping first ends both the AI loop and any running dissolve before the base class
        // restores position, activation and the shader value.
        StopAllCoroutines();
        base.ResetPosition();
        GetComponentInChildren<Collider>().enabled = true;
        // The attack collider, particle effect and particle collider all start switched off after
        // a reset.
        EnableAttackCollider(false);
        EnableParticles(false);
        EnableParticleCollider(false);
        isDead = false;
        isRunning = false;
        canMove = true;
        StartCoroutine(SimpleAI());
    }
    public override void Pause(bool pause) {
        mov.Pause(pause);
        base.Pause(pause);
    }
    /// <summary>
    /// Kills the orc and dissolves this instance.
    /// </summary>
    public override void HitEnemy() {
        // There is no StopAllCoroutines here: once isDead is set, the AI loop ends at its next
        // frame and then stops the movement.
        if (!isDead) {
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
    /// <summary>
    /// Enable or disable the particle system to activate the attack animation.
    /// </summary>
    /// <returns>Void</returns>
    /// <param name="enable">If set to <c>true</c> enabled.</param>
    public void EnableParticles(bool enable) {
        particleSystem.SetActive(enable);
    }
    //The orc is attacking smth that is on the left when facing left and vice versa when facing right
    void FlipParticles() {
        var pos = particleSystem.transform.localPosition;
        // Keeps X when it is positive and the orc faces right, and negates it in every other case:
        // facing left with X 0.5 gives -0.5, and facing right with X -0.5 gives 0.5.
        pos.x = pos.x > -pos.x && facingRight ? pos.x : -pos.x;
        particleSystem.transform.localPosition = pos;
    }
    /// <summary>
    /// Enable or disable the particle system to activate the attack collider to hit.
    /// </summary>
    /// <returns>Void</returns>
    /// <param name="enable">If set to <c>true</c> enabled.</param>
    public void EnableParticleCollider(bool enable) {
        if (enable) {
            particleCollider.SetActive(true);
        } else {
            particleCollider.SetActive(false);
        }
    }

}
