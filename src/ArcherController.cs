/*
 * Controls a ranged enemy that stays in place. A per-frame coroutine compares the player's
 * distance on each axis with the attack ranges. It sets the attacking state from that and turns
 * the archer toward the player, and other components listen for the instance events these changes
 * raise. ShootArrow broadcasts a world spawn point and direction through a static event, using an
 * offset whose x sign is kept mirrored to match facingRight. HitEnemy stops the coroutine,
 * disables the collider and dissolves the archer; ResetPosition revives it and restarts the
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArcherController : EnemyController
{
    /// <summary>
    /// Both range checks are inclusive (&lt;=). With the default 0, the archer attacks only when
    /// the player is exactly level on that axis.
    /// </summary>
    [SerializeField, Tooltip("How close needs the player to be to attack (X axis)")] float xAttackDistance = 0;
    [SerializeField, Tooltip("How close needs the player to be to attack (Y axis)")] float yAttackDistance = 0;
    /// <summary>
    /// The inspector value is the offset for facing left. Awake and IsFacingRight negate x so the
    /// spawn point stays on the side the archer faces.
    /// </summary>
    [SerializeField] Vector3 arrowOrigin = Vector3.zero;

    /// <summary>
    /// This event is static, so one subscriber receives shots from every archer. It carries the
    /// world spawn position and the facing direction.
    /// </summary>
    public static event VectorBoolDelegate OnShootArrow;
    public event StandardDelegate OnStartAttack;
    public event StandardDelegate OnStopAttack;
    public event StandardDelegate OnDie;
    public event BoolDelegate OnFlip;

    Transform target;
    bool isDead = false;
    bool attacking = false;
    bool canMove = true;
    [SerializeField] bool facingRight = false;

    [HideInInspector]
    public bool IsAttacking
    {
        get
        {
            return attacking;
        }
        set
        {
            // Events fire only on a real change, so SimpleAI can assign this every frame without
            // raising them again.
            if (value != attacking)
            {
                attacking = value;

                if (attacking && OnStartAttack != null)
                {
                    OnStartAttack();
                }
                else if (OnStopAttack != null)
                {
                    OnStopAttack();
                }
            }
        }
    }

    public bool IsFacingRight
    {
        get
        {
            return facingRight;
        }
        set
        {
            // The x negation must run exactly once per real change, or arrowOrigin's sign would
            // drift away from the facing.
            if (value != facingRight)
            {
                facingRight = value;
                arrowOrigin.x = -arrowOrigin.x;
                if (OnFlip != null)
                    OnFlip(facingRight);
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // The serialized offset describes facing left, so it is mirrored once when the archer
        // starts facing right.
        if (facingRight)
        {
            arrowOrigin.x = -arrowOrigin.x;
        }
    }

    private void OnEnable()
    {
        // A GameObject tagged "Player" must exist when this component is enabled.
        target = GameObject.FindGameObjectWithTag("Player").transform;
        StartCoroutine(SimpleAI());
    }

    /// <summary>
    /// Loops once per frame until death and skips its work while the base class's paused flag is
    /// set.
    /// </summary>
    IEnumerator SimpleAI()
    {
        while (!isDead)
        {
            if (!paused)
            {
                float currentXDistance = Mathf.Abs(target.position.x - transform.position.x);
                float currentYDistance = Mathf.Abs(target.position.y - transform.position.y);

                // Example: with xAttackDistance 10 and yAttackDistance 2, a player 6 units right
                // and 1 unit up gives 6 <= 10 and 1 <= 2, so the archer attacks.
                IsAttacking = (currentXDistance <= xAttackDistance) && (currentYDistance <= yAttackDistance);

                if (IsAttacking)
                {
                    // Within 1 unit horizontally the archer keeps its current facing, so it does
                    // not flip back and forth while the player is almost directly above or below
                    // it.
                    if(currentXDistance > 1)
                    {
                        IsFacingRight = target.position.x > transform.position.x;

                    }
                }
            }

            yield return null;
        }
    }

    public void ShootArrow()
    {
        if (OnShootArrow != null)
            OnShootArrow(transform.position + arrowOrigin, facingRight);
    }

    public override void HitEnemy()
    {
        // This guard means repeated hits do not raise OnDie again or restart the dissolve.
        if (!isDead)
        {
            // Ends SimpleAI so the archer stops changing its attack state and facing while it
            // dissolves.
            StopAllCoroutines();
            isDead = true;
            if (OnDie != null)
                OnDie();
            GetComponentInChildren<Collider>().enabled = false;

            Dissolve(3);
        }
    }

    protected override void ResetPosition()
    {
        // isDead must be cleared before SimpleAI restarts, otherwise its while loop would exit at
        // once.
        isDead = false;
        canMove = true;
        base.ResetPosition();
        GetComponentInChildren<Collider>().enabled = true;

        // Stopping first ensures only one SimpleAI loop runs when the reset happens while the
        // archer is still alive.
        StopAllCoroutines();
        StartCoroutine(SimpleAI());
    }
}
