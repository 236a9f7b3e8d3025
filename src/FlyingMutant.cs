/*
 * Flying enemy. Once the player comes within triggerDist in 3D, it follows the player for the rest
 * of the scene at a point offset by relativePos, mirrored in x when the player faces left. After
 * `delay` seconds of following it slams along a parabola toward the player, then goes back to
 * following. The slam ends once the curve is rising above a height tied to the player. attackSlam,
 * timeToMove and stateX are the state shared by the two phases.
 */
using UnityEngine;

public class FlyingMutant : EnemyController
{

    //enemy logic
    //it will be a parabola shape
    //start attack if player is close enough
    private Rigidbody rigid;
    private Transform target;
    private PlayerController pc;

    //if player is closer than this
    [SerializeField]
    [Tooltip("Distance target needs to be from the bat for the bat to attack")]
    private float triggerDist;

    [SerializeField]
    [Tooltip("Distance from player when following")]
    private Vector3 relativePos;

    //how high from target the parabola will reach
    [SerializeField]
    [Tooltip("If this is true the bat will always fly to the same Y coordinate, independant from the player Y coordinate.")]
    private bool fixAttackH;

    [SerializeField]
    [Tooltip("Units the bat flies above target (this is so that it attacks your head and not your body)")]
    private float hRelative;

    private float height;

    [SerializeField]
    [Tooltip("Mutant acceleration (in units per second squared)")]
    private float acc;

    [SerializeField]
    [Tooltip("Mutant maximun speed (in units per second)")]
    private float maxSpeed;

    [SerializeField]
    [Tooltip("Mutant parabola speed (in units per second)")]
    private float attackingSpeed;

    [SerializeField]
    [Tooltip("Seconds the bat stays waiting before next attack")]
    private float delay;

    [SerializeField]
    private Collider normalCollider;
    [SerializeField]
    private Collider attackCollider;

    private bool attackSlam, followTarget;

    private float attackDir;
    private float speed;
    private float timeToMove;
    private float stateX;
    private float originY;
    /// <summary>
    /// Holds 1 / relativePos.x squared, so the slam's lowest point comes at the follow distance in
    /// x.
    /// </summary>
    private float inv;

    /// <summary>
    /// Holds the squared trigger distance, so the per-frame check can use sqrMagnitude without a
    /// square root.
    /// </summary>
    private float sqrTriggerDist;

    protected override void Awake()
    {
        base.Awake();
        GameObject player = GameObject.FindWithTag("Player");
        target = player.GetComponent<Transform>();
        rigid = GetComponent<Rigidbody>();
        sqrTriggerDist = triggerDist * triggerDist;
        pc = player.GetComponent<PlayerController>();
        inv = 1 / (relativePos.x * relativePos.x);
        ResetValues();
        // Starting at 1 shortens only the first wait. For example, with delay=3 the first slam
        // comes about 2 seconds into following.
        timeToMove = 1;
        followTarget = false;
        speed = 0;
    }


    private void ResetValues()
    {
        attackSlam = false;
        timeToMove = 0;
        stateX = 0;
    }

    private void Update()
    {
        if ((transform.position - target.position).sqrMagnitude < sqrTriggerDist)
        {
            // followTarget is never set back to false, so the mutant keeps following however far
            // the player gets.
            followTarget = true;
        }

        if (followTarget)
        {
            if (!attackSlam)
            {
                Vector3 targetPos = target.position + relativePos;
                if (!pc.FacingRight)
                {
                    // This mirrors the offset: target.x + relX - 2*relX = target.x - relX.
                    targetPos.x -= relativePos.x * 2;
                }

                // The squared distance 4 means 2 units. Farther than that the speed ramps up;
                // closer, it ramps down. The change is acc per frame, with no deltaTime.
                if ((targetPos - transform.position).sqrMagnitude > 4)
                {
                    if (speed + acc < maxSpeed)
                    {
                        speed += acc;
                    }
                    else
                    {
                        speed = maxSpeed;
                    }
                }
                else
                {
                    if (speed - acc > 0)
                    {
                        speed -= acc;
                    }
                    else
                    {
                        speed = 0;
                    }
                }
                // MoveTowards never overshoots targetPos, so a high speed cannot make the mutant
                // jitter past it.
                transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);

                if (timeToMove < delay)
                {
                    timeToMove += Time.deltaTime;
                }
                else
                {
                    //Attack
                    attackSlam = true;
                    originY = transform.position.y;
                    // stateX only grows during the slam, so attackDir alone carries the left or
                    // right direction.
                    if (transform.position.x < target.position.x)
                    {
                        attackDir = 1;
                    }
                    else
                    {
                        attackDir = -1;
                    }

                    if (fixAttackH)
                    {
                        height = hRelative;
                    }
                    else
                    {
                        // The drop is the current gap to the player minus hRelative, so the lowest
                        // point sits hRelative above the player.
                        height = transform.position.y - target.position.y;
                        height -= hRelative;
                    }
                }
            }
            else
            {
                // All three components are assigned below before finalPosition is read, which C#
                // requires for a local struct.
                Vector3 finalPosition;

                //for the camera plane
                if (transform.position.z + attackingSpeed * Time.deltaTime < 0)
                {
                    finalPosition.z = transform.position.z + attackingSpeed * Time.deltaTime;
                }
                else
                {
                    finalPosition.z = 0;
                }

                finalPosition.x = transform.position.x + attackDir * attackingSpeed * Time.deltaTime;
                stateX += attackingSpeed * Time.deltaTime;

                finalPosition.y = originY + ParabolaResult(stateX);

                float difference = finalPosition.y - transform.position.y;

                if(difference > 0)
                {
                    // The slam ends once the curve is climbing and above the player's y plus half
                    // of relativePos.y. Following then resumes with a fresh timeToMove.
                    if(finalPosition.y > target.position.y + relativePos.y * 0.5)
                    {
                        ResetValues();
                    }
                }

                transform.position = finalPosition;
            }
        }
    }

    private float ParabolaResult(float Xcoord)
    {
        // This is the same curve as the bat's. Here stateX is never negative, so Sign is 1 and y
        // bottoms out at -height when stateX equals relativePos.x.
        return ((Xcoord * Xcoord) - Mathf.Sign(Xcoord) * 2 * Xcoord * relativePos.x) * inv * height;
    }

}
