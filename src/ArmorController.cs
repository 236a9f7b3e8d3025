/*
 * Drives an armored enemy from a coroutine loop that waits for the player to come inside an X/Y
 * box around it. When the attack cooldown has run out, it stops movement and raises OnAttack.
 * Between attacks it turns to face the player, flipping the attack collider and raising OnFlip.
 * Being hit marks it dead, which ends the loop, disables its collider and raises OnDie. Resetting
 * its position revives it and starts a new loop.
 */
using System.Collections;
using UnityEngine;

public class ArmorController : EnemyController
{
    [SerializeField]
    private float xStartPosition;

    [SerializeField]
    private float xEndPosition = 10;

	[SerializeField][Tooltip("How close needs the player to be to attack (X axis)")]
	private float xAttackDistance;

    [SerializeField] [Tooltip("How close needs the player to be to attack (Y axis)")]
    private float yAttackDistance;

    [SerializeField] [Tooltip("How many seconds to attack again")]
    private float attackCooldown;

    public event StandardDelegate OnDie;
    public event StandardDelegate OnAttack;
    public event BoolDelegate OnFlip;

    private Transform target;
    private Movement mov;
    private Attack atk;
    private float timeCount;
    private bool isDead;

    private bool facingRight = true;
	private bool canMove = true;

    private void OnEnable()
    {
		target = GameObject.FindGameObjectWithTag("Player").transform;
		mov = GetComponent<Movement>();
		atk = GetComponent<Attack>();
		// Starting the counter at the full cooldown lets the first attack happen as soon as the
		// player is in range.
		timeCount = attackCooldown;
		StartCoroutine(SimpleAI());
    }

    private IEnumerator SimpleAI()
    {
        yield return new WaitForSeconds(0.01f);

        float currentTargetXPos = xStartPosition;

        Vector3 dest = transform.position;
        dest.x = xStartPosition;

        while (!isDead)
        {
            if (!paused)
            {
                // The counter only advances while not paused, so pausing freezes the time left
                // before the next attack.
                timeCount += Time.deltaTime;

                float currentXDistance = Mathf.Abs(target.position.x - transform.position.x);
                float currentYDistance = Mathf.Abs(target.position.y - transform.position.y);

                // Both distances are absolute, so the box reaches equally to either side. With
                // xAttackDistance 2, the player counts as in range from 2 units to the left or to
                // the right.
                if (currentXDistance <= xAttackDistance && currentYDistance <= yAttackDistance)
                {
                    if (timeCount >= attackCooldown)
                    {
                        //Start attack
                        timeCount = 0.0f;
                        // The cooldown is restarted at zero before OnAttack handlers run.
                        mov.Move(0);
                        OnAttack();
                    }
                    //Flip
                    else if (facingRight != (target.position.x > transform.position.x))
                    {
                        // Turning happens only while the player is in range and the cooldown is
                        // still running, so it never happens on a frame that starts an attack. It
                        // happens when the facing flag disagrees with the side the player is on.
                        facingRight = !facingRight;
                        atk.FlipCollider();
                        if (OnFlip != null)
                        {
                            OnFlip(facingRight);
                        }
                    }
                }
                

                
            }
            // Yielding once per frame makes each pass one frame long, which matches the
            // Time.deltaTime added to the cooldown.
            yield return 0;
        }
    }

    protected override void ResetPosition()
    {
        // isDead must be cleared before the new loop starts, or its while condition would end it
        // at once.
        isDead = false;
        base.ResetPosition();
        GetComponentInChildren<Collider>().enabled = true;
        // Stops the old AI loop before starting a fresh one, so two loops never run at once.
        StopAllCoroutines();
        StartCoroutine(SimpleAI());
    }

    public override void HitEnemy()
    {
        // Repeat hits are ignored until ResetPosition clears isDead.
        if (!isDead)
        {
            mov.Move(0);
            atk.DisableAttackCollider();
            isDead = true;
            if (OnDie != null) { OnDie(); }
            GetComponentInChildren<Collider>().enabled = false;
        }
	}

	public override void Pause (bool pause)
	{
		// Pauses the Movement component as well, then lets the base class handle its own pause
		// state.
		mov.Pause (pause);
		base.Pause (pause);
	}


	public void SetCanMove (bool canMove)
	{
		this.canMove = canMove;
	}


    public void EnableAttackCollider(bool enable)
    {
        if (enable)
        {
            atk.EnableAttackCollider();
        }
        else
        {
            atk.DisableAttackCollider();
        }
    }
}
