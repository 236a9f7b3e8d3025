/*
 * Bat enemy that hangs still, waits `delay` seconds, then swoops when the player is within
 * triggerDist horizontally and below it by less than triggerDistVertical. The swoop follows a
 * parabola on the distance flown, stateX, measured from originY. It ends when rising into
 * something the top raycasts hit, or on passing topLimit; ResetValues and a second SwitchAttack
 * then return it to waiting. When hit it drops with gravity until the bottom raycasts find ground.
 * ResetPosition revives it.
 */
using UnityEngine;

public class BatBehaviour : EnemyController
{

    //enemy logic
    //it will be a parabola shape
    //start attack if player is close enough
    //if the parabola collides with the world, stop the parabola (and the attack)
    private Rigidbody rigid;
    private Transform target;

    //if player is closer than this
    [SerializeField]
    [Tooltip("Horizontal distance target needs to be from the bat for the bat to attack")]
    private float triggerDist;

    [SerializeField]
    [Tooltip("Vertical distance target needs to be from the bat for the bat to attack")]
    private float triggerDistVertical = 100;

    [SerializeField]
    [Tooltip("Half the distance the bat will fly across the screen. (Parabola's lowest point x coordinate)")]
    private float attackLength;

    [SerializeField]
    [Tooltip("If this is true the bat will always fly to the same Y coordinate, independant from the player Y coordinate.")]
    private bool fixAttackH;

    [SerializeField]
    [Tooltip("Units the bat flies above target (this is so that it attacks your head and not your body)")]
    private float hRelative;

    /// <summary>
    /// This is the depth of the swoop below originY, reached at attackLength. It is set at the
    /// start of each attack.
    /// </summary>
    private float height;

    [SerializeField]
    [Tooltip("If bat reaches this Y coordinate, it treats it as a ceiling, even if its not (to avoid out of bounds issues)")]
    private float topLimit;

    [SerializeField]
    [Tooltip("Bat's horizontal speed (in units per second)")]
    private float speed;

    [SerializeField]
    [Tooltip("Seconds the bat stays waiting before next attack")]
    private float delay;

    [SerializeField]
    private Collider normalCollider;
    [SerializeField]
    private Collider attackCollider;

    private bool moving;
    private bool dead;

    private float timeToMove;
    private float stateX;
    private float originY;
    /// <summary>
    /// Holds 1 / attackLength squared, cached for ParabolaResult.
    /// </summary>
    private float inv;

    /// <summary>
    /// These are ray origins stored as offsets from transform.position, so they follow the bat as
    /// it moves. They assume the collider keeps the size it had in Awake.
    /// </summary>
    private Vector3 leftTopChecker;
    private Vector3 rightTopChecker;
    private Vector3 leftBottomChecker;
    private Vector3 rightBottomChecker;

    private float acc;
    private float spd;

    public event StandardDelegate SwitchAttack;
    public event StandardDelegate Die;

    protected override void Awake()
    {
        base.Awake();
        target = GameObject.FindWithTag("Player").GetComponent<Transform>();
        rigid = GetComponent<Rigidbody>();
        // Each origin is inset 10% of the collider width from its side, and starts 0.01 beyond the
        // collider's top or bottom edge.
        leftTopChecker = new Vector3(normalCollider.bounds.min.x + normalCollider.bounds.size.x * 0.1f,normalCollider.bounds.max.y - 0.01f, transform.position.z) - transform.position;
        rightTopChecker = new Vector3(normalCollider.bounds.max.x - normalCollider.bounds.size.x * 0.1f, normalCollider.bounds.max.y - 0.01f, transform.position.z) - transform.position;
        leftBottomChecker = new Vector3(normalCollider.bounds.min.x + normalCollider.bounds.size.x * 0.1f, normalCollider.bounds.min.y - 0.01f, transform.position.z) - transform.position;
        rightBottomChecker = new Vector3(normalCollider.bounds.max.x - normalCollider.bounds.size.x * 0.1f, normalCollider.bounds.min.y - 0.01f, transform.position.z) - transform.position;
        inv = 1 / (attackLength * attackLength);
        ResetValues();
        // ResetValues also primes the fall state (acc 9.8, spd 0) used later once the bat is dead.
        dead = false;
    }

    private void Update()
    {
        if (!paused)
        {
            if (!dead)
            {
                //enemy movement
                if (!moving)
                {
                    if (timeToMove < delay)
                    {
                        timeToMove += Time.deltaTime;
                    }
                    else if (Mathf.Abs(target.position.x - transform.position.x) < triggerDist)
                    {
                        // The player must be strictly below the bat, and closer vertically than
                        // triggerDistVertical.
                        if (transform.position.y - target.position.y > 0)
                        {
                            if (transform.position.y - target.position.y < triggerDistVertical)
                            {
                                moving = true;
                                SwitchAttack();

                                // The speed's sign points at the player, so the swoop can go
                                // either way. stateX takes the same sign.
                                speed = Mathf.Abs(speed) * Mathf.Sign(target.position.x - transform.position.x);

                                if (fixAttackH)
                                {
                                    height = hRelative;
                                }
                                else
                                {
                                    // The drop reaches hRelative above the player. For example,
                                    // with the bat at y=10, the player at y=4 and hRelative=1,
                                    // height=5, so the lowest point is y=5.
                                    height = transform.position.y - target.position.y;
                                    height -= hRelative;
                                }
                            }
                        }
                    }
                }
                else
                {
                    float batx = transform.position.x + speed * Time.deltaTime;
                    stateX += speed * Time.deltaTime;
                    // The curve is 0 at stateX=0, reaches -height at attackLength, and is back at
                    // 0 at twice attackLength. Past that it keeps rising, so only a ceiling hit or
                    // topLimit ends the attack.
                    float baty = originY + ParabolaResult(stateX);

                    float difference = baty - transform.position.y;

                    // Ceilings are only checked while the step moves upward; on the downward half
                    // nothing stops the bat.
                    if (difference > 0)
                    {
                        float d = 0;
                        // The ray length equals this frame's rise. On a hit, d is the gap left to
                        // the obstacle, so the bat stops touching it instead of passing through.
                        if (CheckTop(ref d, difference))
                        {
                            baty = transform.position.y + d;
                            // ResetValues runs before the position is written below, so originY
                            // keeps the y from before this step.
                            ResetValues();
                            SwitchAttack();
                        }
                    }

                    transform.position = new Vector3(batx, baty, transform.position.z);

                    if (transform.position.y > topLimit)//if its higher than the limit: reset its movement
                    {
                        ResetValues();
                        SwitchAttack();
                    }
                }
            }
            else
            {
                // The fall speed grows at 9.8 units per second squared and is capped at 10, which
                // it reaches after about 1.02 seconds.
                spd = Mathf.Min(spd + acc * Time.smoothDeltaTime, 10);
                float negativeVel = -spd * Time.smoothDeltaTime;
                float negativeD = 0;
                // When ground is nearer than this frame's step, the step shrinks to the gap. The
                // bat then rests on the ground, and later frames move it by about 0.
                if (CheckBottom(ref negativeD, Mathf.Abs(negativeVel)))
                {
                    negativeVel = -negativeD;
                }

                transform.position = new Vector3(transform.position.x, transform.position.y + negativeVel, transform.position.z);

            }
        }
    }

    /// <summary>
    /// This ends any swoop and makes the current height the origin of the next one. It also resets
    /// the fall so a fresh death starts from rest.
    /// </summary>
    private void ResetValues()
    {
        moving = false;
        timeToMove = 0;
        originY = transform.position.y;
        stateX = 0;
        acc = 9.8f;
        spd = 0;
    }

    private float ParabolaResult(float Xcoord)
    {
        // Sign(x)*2*x*L equals 2|x|L, so the curve is the same for negative stateX. For example,
        // with attackLength=4, height=3 and x=2: (4-16)/16*3 = -2.25.
        return ((Xcoord*Xcoord) - Mathf.Sign(Xcoord) * 2 * Xcoord * attackLength) * inv * height;
    }

    private bool CheckTop(ref float point, float length = 0.1f)
    {
        Vector3 leftStart = transform.position + leftTopChecker;
        Vector3 rightStart = transform.position + rightTopChecker;
        RaycastHit left = new RaycastHit();
        RaycastHit right = new RaycastHit();
        Ray leftRay = new Ray(leftStart, Vector3.up);
        Ray rightRay = new Ray(rightStart, Vector3.up);
        // The non-short-circuit | makes sure both rays are always cast, so both hit structs are
        // filled for the Min below.
        bool res = Physics.Raycast(leftRay, out left, length) | Physics.Raycast(rightRay, out right, length);

        if (res)
        {
            // The smaller of the two ray distances to a hit is used as the allowed move; a ray that
            // missed counts as its full length.
            point = Mathf.Min(left.collider ? Mathf.Abs(leftStart.y - left.point.y) : length, right.collider ? Mathf.Abs(rightStart.y - right.point.y) : length);
        }

        return res;
    }
    private bool CheckBottom(ref float point, float length = 0.1f)
    {
        Vector3 leftStart = transform.position + leftBottomChecker;
        Vector3 rightStart = transform.position + rightBottomChecker;
        RaycastHit left = new RaycastHit();
        RaycastHit right = new RaycastHit();
        Ray leftRay = new Ray(leftStart, Vector3.down);
        Ray rightRay = new Ray(rightStart, Vector3.down);
        Debug.DrawRay(leftStart, Vector3.down * length, Color.red);
        Debug.DrawRay(rightStart, Vector3.down * length, Color.red);
        bool res = Physics.Raycast(leftRay, out left, length) | Physics.Raycast(rightRay, out right, length);

        if (res)
        {
            // A ray that missed has no collider and counts as the full length, so only real hits
            // can shorten the step.
            point = Mathf.Min(left.collider ? Mathf.Abs(leftStart.y - left.point.y) : length, right.collider ? Mathf.Abs(rightStart.y - right.point.y) : length);
        }

        return res;
    }

    protected override void ResetPosition()
    {
        dead = false;
        // ResetValues runs after the base call, so originY is taken from wherever that call leaves
        // the bat.
        base.ResetPosition();
        ResetValues();
        normalCollider.enabled = true;
        attackCollider.enabled = true;
    }

    public override void Pause(bool pause)
    {
        paused = pause;
    }

    public override void HitEnemy()
    {
        ResetValues();
        dead = true;
        // Both colliders stay off while the bat falls dead; ResetPosition turns them back on.
        normalCollider.enabled = false;
        attackCollider.enabled = false;
        Die();
    }
}
