/*
 * Drives a sentry enemy that patrols between two X bounds and attacks the player when the player
 * is inside an X and Y attack range, using unrounded distances and a cooldown capped at its full
 * value. OnEnable caches the player, Movement and Attack, may move the patrol bounds to start at
 * the current X, and starts SimpleAI, which takes one step per frame until death. Attacks, turns
 * and death are raised as events for other components, and EnableAttackCollider and SetCanMove let
 * them open the hit area or freeze the patrol.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Father class of soldier. The enemy act as a simple sentry, patrolling and attacking the player when close.
/// </summary>
public class SoldierController : EnemyController {

    //To modify the strictly patrolling method, we have implemented new variables. 
    [SerializeField]
    private float xStartPosition;
    /// <summary>
    /// Far bound of the patrol; SetNewPos overwrites it whenever newStartEndPosition is nonzero.
    /// </summary>
    [SerializeField]
    private float xEndPosition = 10f;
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
    /// Starts at attackCooldown and is capped there, so the first frame in range attacks at once.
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
        // Recomputed on every enable, from wherever the soldier stands at that moment.
        SetNewPos();
        StartCoroutine(SimpleAI());
    }
    void SetNewPos() {
        if (!Mathf.Approximately(newStartEndPosition,0)) {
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
                timeCount = Mathf.Min(timeCount + Time.deltaTime, attackCooldown);
                //Calc distance to target
                var currentXDistance = Mathf.Abs(target.position.x - transform.position.x);
                var currentYDistance = Mathf.Abs(target.position.y - transform.position.y);

                // Unlike the executioner, the gaps are compared unrounded, so a gap of 1.4 is out
                // of range when xAttackDistance is 1.
                if (currentXDistance <= xAttackDistance && currentYDistance <= yAttackDistance) {
                    if (timeCount >= attackCooldown) {
                        timeCount = 0f;
                        mov.Move(0f);
                        OnAttack();
                    } else if (facingRight != target.position.x > transform.position.x) {
                        facingRight = !facingRight;
                        atk.FlipCollider();
                        if (OnFlip != null) {
                            OnFlip(facingRight);
                        }
                    }
                } else if(canMove) {
                    // Positions are scaled by ten and truncated: with target 5.0, X 5.03 gives 50
                    // and counts as arrived, while 4.97 gives 49 and keeps walking.
                    if ((int)(transform.position.x*10f) == (int) (currentTargetXPos*10f))
                    {
                        // Alternates the target between the bounds; the first leg walks to
                        // xStartPosition, since both the target and dest start there.
                        currentTargetXPos = (currentTargetXPos == xStartPosition) ? xEndPosition : xStartPosition;
                        dest.x = currentTargetXPos;
                    }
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
    /// <summary>
    /// Flags are cleared before the base reset reactivates the object; StopAllCoroutines then ends
    /// the old loop, any dissolve and any loop started by reactivation, leaving one fresh loop.
    /// </summary>
    protected override void ResetPosition() {
        canMove = true;
        isDead = false;
        base.ResetPosition();
        GetComponentInChildren<Collider>().enabled = true;
        StopAllCoroutines();
        StartCoroutine(SimpleAI());
    }
    public override void HitEnemy() {
        if (!isDead) {
            // Stops the AI loop at once, before the dissolve coroutine is started, so the dissolve
            // itself keeps running.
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
    public override void Pause(bool pause) {
        mov.Pause(pause);
        base.Pause(pause);
    }
    public void SetCanMove(bool canMove) {
        this.canMove = canMove;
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
