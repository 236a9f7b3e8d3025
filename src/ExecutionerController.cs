/*
 * Drives a sentry enemy that walks back and forth between two X bounds and attacks the player once
 * the player comes within a rounded X and Y range. OnEnable caches the player transform and the
 * Movement and Attack components, may move the patrol bounds to start at the current X, and starts
 * SimpleAI, which takes one step per frame until the enemy dies. Attacks, turns and death are
 * announced through events for other components to act on, while the AI itself only moves the body
 * and flips the attack collider. ResetPosition restarts the loop from the position restored by the
 * base class.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Father class of Executioner. The enemy act as a simple sentry, patrolling and attacking the player when close.
/// Class that implement simple sentry AI.
/// </summary>
public class ExecutionerController : EnemyController {
    //To modify the strictly patrolling method, we have implemented new variables. 
    [SerializeField]
    private float xStartPosition;
    [SerializeField]
    private float xEndPosition = 10f;
    /// <summary>
    /// When nonzero, SetNewPos replaces both patrol bounds: the start becomes the current X and the
    /// end lies this far from it, so a negative value patrols to the left.
    /// </summary>
    [SerializeField]
    [Tooltip("Leave 0 to mantain X Start Position and X End Position")]
    private float newStartEndPosition;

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
    private bool facingRight = true;


    private Transform target;
    
    private Movement mov;
    private Attack atk;
    /// <summary>
    /// Seconds since the last attack; it starts at attackCooldown, so the first frame in range
    /// attacks at once, and here it grows without limit.
    /// </summary>
    private float timeCount;
    private bool isDead;
    private bool canMove = true;

    public event StandardDelegate OnDie;
    public event StandardDelegate OnAttack;
    public event BoolDelegate OnFlip;

    // Use this for initialization
    void OnEnable() {
        target = GameObject.FindGameObjectWithTag("Player").transform;
        mov = GetComponent<Movement>();
        atk = GetComponent<Attack>();

        timeCount = attackCooldown;
        // Recomputed on every enable, from wherever the enemy stands at that moment.
        SetNewPos();
        StartCoroutine(SimpleAI());
    }
    void SetNewPos() {
        if (!Mathf.Approximately(newStartEndPosition,0f)) {
            xStartPosition = transform.position.x;
            xEndPosition = transform.position.x + newStartEndPosition;
        }
    }
    IEnumerator SimpleAI() {

        // The first AI step, and the capture of the patrol target, happen 0.01 seconds after the
        // coroutine starts.
        yield return new WaitForSeconds(0.01f);
        float currentTargetXPos = xStartPosition;
        Vector3 dest = transform.position;
        dest.x = xStartPosition;
        while (!isDead) {
            if (!paused) {
                timeCount += Time.deltaTime;
                // Both gaps are rounded to whole units before comparing: with xAttackDistance 1, a
                // gap of 1.4 rounds to 1 and is in range, while 1.6 rounds to 2 and is not.
                var currentXDistance = Mathf.Round(Mathf.Abs(target.position.x - transform.position.x));
                var currentYDistance = Mathf.Round(Mathf.Abs(target.position.y - transform.position.y));

                if (currentXDistance <= xAttackDistance && currentYDistance <= yAttackDistance) {
                    if (timeCount >= attackCooldown) {
                        timeCount = 0f;
                        mov.Move(0f);
                        OnAttack();
                    }
                    else if (facingRight != target.position.x > transform.position.x) {
                        facingRight = !facingRight;
                        atk.FlipCollider();
                        if (OnFlip != null) {
                            OnFlip(facingRight);
                        }
                    }
                }
                else if(canMove) {
                    // Positions are scaled by ten and truncated, so the target counts as reached
                    // inside a 0.1 band: with target 5.0, X 5.03 gives 50 == 50 and switches,
                    // while 4.97 gives 49 and keeps walking.
                    if ((int)(transform.position.x*10f) == (int) (currentTargetXPos*10f))
                    {
                        // Alternates between the bounds; since both the target and dest start at
                        // xStartPosition, the enemy first walks to the start bound and then heads
                        // for the end.
                        currentTargetXPos = (currentTargetXPos == xStartPosition) ? xEndPosition : xStartPosition;
                        dest.x = currentTargetXPos;
                    }
                    mov.Move(dest);
                    // While patrolling, the enemy faces the patrol target rather than the player.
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
    protected override void ResetPosition() {
        base.ResetPosition();
        isDead = false;
        canMove = true;
        GetComponentInChildren<Collider>().enabled = true;
        // Ends the old AI loop and any dissolve still running, so that dissolve cannot overwrite
        // the value Undissolve just cleared.
        StopAllCoroutines();
        StartCoroutine(SimpleAI());
    }
    /// <summary>
    /// Runs once per life because of the isDead guard; setting isDead lets the AI loop end at its
    /// next frame, and the collider is switched off before the dissolve starts after its default
    /// delay.
    /// </summary>
    public override void HitEnemy() {
        if (!isDead) {
            mov.Move(0f);
            atk.DisableAttackCollider();
            isDead = true;
            if (OnDie != null)
                OnDie();
            GetComponentInChildren<Collider>().enabled = false;
            this.Dissolve();
        }
    }
    public override void Pause(bool pause) {
        mov.Pause(pause);
        base.Pause(pause);
    }
    public void SetCanMove(bool canMove) {
        this.canMove = canMove;
    }
    /// <summary>
    /// Enable or disable the attack collider to activate the damage animation.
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
