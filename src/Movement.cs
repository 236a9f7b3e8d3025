/*
 * Moves a character by hand instead of through rigidbody physics: each unpaused frame UpdateCo
 * calls ApplyPhysics, which sums the jump, horizontal, extra, bump and gravity forces, scales them
 * by a clamped frame time, and shortens the step where rays from checker points on the collider's
 * edges hit something in layerMask. Awake places those checker points once, as offsets from the
 * transform, so they follow the object. Jump, Bump and AddForce start coroutines that write
 * jumpForce or bumpForce over time, while the Move overloads set the horizontal force. A ground
 * hit re-arms jumping, raises OnGrounded on landing and may hit an enemy or player underneath.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Use this class to handle player/enemies boleans movement with physics and collisions
/// </summary>
public class Movement : MonoBehaviour 
{
    #region Events
    /// <summary>
    /// OnGrounded and OnLeaveGround are raised only from the IsGrounded setter, once per change of
    /// state, never for a repeated equal value.
    /// </summary>
    public event StandardDelegate OnGrounded;
    public event StandardDelegate OnLeaveGround;
    /// <summary>
    /// Raised from Jump after the new jump coroutine has started.
    /// </summary>
    public event StandardDelegate OnBeginJump;
    #endregion

    #region Checkers
    /// <summary>
    /// Offsets from transform.position set once in Awake; each check adds the current position
    /// back, so they assume the collider keeps its size and place relative to the object.
    /// </summary>
    private Vector3[] groundCheckers;
    private Vector3[] rightCheckers;
    private Vector3[] leftCheckers;
    private Vector3[] topCheckers;
    #endregion

    #region Checkers Numbers
    /// <summary>
    /// Rays per side: with 1 the ray sits at the middle of that side, and with 0 that side gets an
    /// empty array and never reports a hit.
    /// </summary>
    [SerializeField]
    private byte groundCheckersNo;
    [SerializeField]
    private byte rightCheckersNo;
    [SerializeField]
    private byte leftCheckersNo;
    [SerializeField]
    private byte topCheckersNo;
    #endregion

    #region Other serialize fields
    /// <summary>
    /// Added every step as a downward speed, not an acceleration, so falling happens at a constant
    /// rate.
    /// </summary>
    [SerializeField]
    private float gravityValue;
    [SerializeField]
    private float speed;
    /// <summary>
    /// Gap kept after a hit: ray origins sit 0.1 inside the collider, so with the default 0.11 a
    /// landed object rests with its bottom 0.01 above the surface.
    /// </summary>
    [SerializeField]
    private float colliderOffset = 0.11f;
    [SerializeField]
    private LayerMask layerMask;
    [SerializeField]
    [Tooltip("Use for ignore top collisions")]
    private LayerMask ascendingLayerMask;
    [SerializeField]
    [Tooltip("Jump force will be apply as the curve")]
    private AnimationCurve jumpForceCurve;
    [SerializeField]
    [Tooltip("How many seconds takes the jump")]
    private float jumpTime;
    [SerializeField]
    private float maxJumpForce;
    /// <summary>
    /// Lower bound for the probe distance in ApplyPhysics, so even a tiny step looks at least this
    /// far ahead.
    /// </summary>
    [SerializeField]
    private float minCollisionDistance = 0.22f;
    [SerializeField]
    [Range(0.0f, 1.0f)]
    [Tooltip("When the jump is cut down, apply force from this curve point")]
    private float descendingStartPoint = 0.5f;
    [SerializeField]
    private bool canKillEnemiesFallingOnThem;
    [SerializeField]
    private bool canKillPlayerFallingOnHer;
    /// <summary>
    /// minDeltaTime and maxDeltaTime bound GetTimeFactor; with the default 0.04 ceiling a frame
    /// hitch never moves the object by more than 0.04 seconds' worth of force.
    /// </summary>
    [SerializeField]
    [Range(0.0f, 0.1f)]
    private float minDeltaTime;
    [SerializeField]
    [Range(0.0f, 0.1f)]
    private float maxDeltaTime = 0.04f;
    #endregion
    
    /// <summary>
    /// One shared instance is yielded by every coroutine here, so each loop resumes at the end of
    /// the frame.
    /// </summary>
    WaitForEndOfFrame waitForFrame = new WaitForEndOfFrame();
    Coroutine jumpCo,bumpCo;
    /// <summary>
    /// canJump is cleared by Jump and set again only when CheckGround hits; keepJumping is cleared
    /// by StopJump and read by JumpCo to cut the jump short.
    /// </summary>
    bool canJump = true, isGrounded, keepJumping, paused;
    /// <summary>
    /// jumpForce is written by both JumpCo and ApplyForceThroughTime, so whichever runs last in a
    /// frame decides its value.
    /// </summary>
    Vector3 jumpForce, extraForce, bumpForce, horizontalMovForce;

    private bool IsGrounded {
        get { return isGrounded; }
        set {
            if (isGrounded != value) {
                isGrounded = value;

                if (isGrounded && OnGrounded != null)
                    OnGrounded();
                else if (!isGrounded && OnLeaveGround != null)
                    OnLeaveGround();
            }
        }
    }

    void Awake () 
    {
        // If no collider exists and a checker count is above zero, reading bounds throws; the
        // catch logs it, and arrays not yet created stay null.
        try 
        {
            // The first collider on this object or its children defines all checker points, read
            // from its world bounds at this moment.
            Collider c = GetComponentInChildren<Collider>();

            //set up bottom checkers
            groundCheckers = new Vector3[groundCheckersNo];

            for (int i = 0; i < groundCheckersNo; i++)
            {
                // Raycast left to right
                if (groundCheckersNo == 1)
                {
                    groundCheckers[i] = new Vector3(c.bounds.min.x + c.bounds.size.x * 0.5f, c.bounds.min.y + 0.1f, transform.position.z) - transform.position;
                    continue;
                }
                // Spreads points evenly from left edge to right edge: with 3 checkers, bounds
                // min.x -0.5 and size 1, x is -0.5, 0 and 0.5, each 0.1 above the bottom. The
                // single-checker branch avoids dividing by zero.
                groundCheckers[i] = new Vector3(c.bounds.min.x + c.bounds.size.x * (i / (float)(groundCheckersNo - 1)), c.bounds.min.y + 0.1f, transform.position.z) - transform.position;
            }

            //set up top checkers
            topCheckers = new Vector3[topCheckersNo];

            for (int i = 0; i < topCheckersNo; i++)
            {
                // Raycast left to right
                if (topCheckersNo == 1)
                {
                    topCheckers[i] = new Vector3(c.bounds.min.x + c.bounds.size.x * 0.5f, c.bounds.max.y - 0.1f, transform.position.z) - transform.position;
                    continue;
                }
                topCheckers[i] = new Vector3(c.bounds.min.x + c.bounds.size.x * (i / (float)(topCheckersNo - 1)), c.bounds.max.y - 0.1f, transform.position.z) - transform.position;
            }

            //set up right checkers
            rightCheckers = new Vector3[rightCheckersNo];

            for (int i = 0; i < rightCheckersNo; i++)
            {
                // Raycast bottom to top
                if (rightCheckersNo == 1)
                {
                    rightCheckers[i] = new Vector3(c.bounds.max.x - 0.1f, c.bounds.min.y + c.bounds.size.y * 0.5f, transform.position.z) - transform.position;
                    continue;
                }
                // Same spacing bottom to top, placed 0.1 inside the right edge so each ray starts
                // within the collider.
                rightCheckers[i] = new Vector3(c.bounds.max.x - 0.1f, c.bounds.min.y + c.bounds.size.y * (i / (float)(rightCheckersNo - 1)), transform.position.z) - transform.position;
            }

            //set up left checkers
            leftCheckers = new Vector3[leftCheckersNo];

            for (int i = 0; i < leftCheckersNo; i++)
            {
                // Raycast bottom to top
                if (leftCheckersNo == 1)
                {
                    leftCheckers[i] = new Vector3(c.bounds.min.x + 0.1f, c.bounds.min.y + c.bounds.size.y * 0.5f, transform.position.z) - transform.position;
                    continue;
                }
                leftCheckers[i] = new Vector3(c.bounds.min.x + 0.1f, c.bounds.min.y + c.bounds.size.y * (i / (float)(leftCheckersNo - 1)), transform.position.z) - transform.position;
            }
        }
        catch (System.NullReferenceException)
        {
            Debug.LogError("There is not collider to set chekers positions.", gameObject);
        }
    }

    void OnEnable()
    {
        // Runs physics as a coroutine; Unity stops it when the object is deactivated, and this
        // restarts it on the next enable.
        StartCoroutine(UpdateCo());
    }

    IEnumerator UpdateCo()
    {
        while (gameObject.activeSelf)
        {
            if (!paused)
                ApplyPhysics();

            yield return waitForFrame;
        }
    }

    public void Jump(bool checkIfGrounded)
    {
        // With checkIfGrounded false the jump starts even in mid-air; otherwise it needs canJump,
        // which only a ground hit sets.
        if (!checkIfGrounded || canJump)
        {
            canJump = false;
            keepJumping = true;
            // Clearing the bounce stops a bump and a jump from adding together.
            bumpForce = Vector3.zero;
            if (bumpCo != null)
                StopCoroutine(bumpCo);

            // Stopping the old curve keeps two jumps from writing jumpForce at once.
            if (jumpCo != null)
                StopCoroutine(jumpCo);
            jumpCo = StartCoroutine(JumpCo());

            if (OnBeginJump != null)
                OnBeginJump();
        }
    }

    public void StopJump()
    {
        keepJumping = false;
    }

    IEnumerator JumpCo()
    {
        float timer = 0.0f;
        float targetForce = maxJumpForce;
        bool jumpCut = false;
        float proportionCompleted = 0;

        while (timer < jumpTime) 
        {
            // Releasing early skips ahead once: with jumpTime 1 and descendingStartPoint 0.5,
            // letting go at 0.2 seconds moves the timer to 0.5, so the curve plays on from its
            // middle; letting go after 0.5 changes nothing. proportionCompleted here still holds
            // the previous frame's value.
            if (!keepJumping && !jumpCut)
            {
                if (descendingStartPoint > proportionCompleted)
                    timer = jumpTime * descendingStartPoint;
                jumpCut = true;
            }

            proportionCompleted = timer / jumpTime;
            // The curve value replaces jumpForce.y rather than adding to it, so the upward force
            // follows the curve's shape scaled by maxJumpForce.
            jumpForce.y = jumpForceCurve.Evaluate(proportionCompleted) * targetForce;

            // While paused the timer stops and the last force stays in jumpForce, but ApplyPhysics
            // is skipped too, so nothing moves.
            if (!paused)
                timer += GetTimeFactor();

            yield return waitForFrame;
        }

        jumpForce.y = 0;
        timer = 0;
    }

    void ApplyPhysics()
    {
        // Every force acts as a velocity multiplied by one clamped frame time; nothing carries
        // over between frames.
        Vector3 modifyToApply = (jumpForce + horizontalMovForce + extraForce + bumpForce + Vector3.down * gravityValue) * GetTimeFactor();

        //Check vertical collisions
        float distance = Mathf.Max(Mathf.Abs(modifyToApply.y), minCollisionDistance);
        // The probe distance is never below minCollisionDistance. A hit shrinks it to the nearest
        // hit, and the step becomes that gap less colliderOffset: falling 0.05 with a hit 0.15
        // away gives -0.15 + 0.11 = -0.04.
        if (modifyToApply.y < 0 && CheckGround(ref distance))
            modifyToApply.y = -distance + colliderOffset;
        else if (modifyToApply.y > 0 && CheckTop(ref distance))
            modifyToApply.y = distance - colliderOffset;

        // Only an upward step above minCollisionDistance plus 0.1 (0.32 with defaults) leaves the
        // ground here; a downward step with no hit clears it inside CheckGround.
        if (IsGrounded && modifyToApply.y > minCollisionDistance + 0.1f)
            IsGrounded = false;

        //Check horizontal collisions
        distance = Mathf.Max(Mathf.Abs(modifyToApply.x), minCollisionDistance);
        // Same clamping horizontally, using the distance found by CheckRight or CheckLeft.
        if (modifyToApply.x > 0 && CheckRight(ref distance))
            modifyToApply.x = distance - colliderOffset;
        else if (modifyToApply.x < 0 && CheckLeft(ref distance))
            modifyToApply.x = -distance + colliderOffset;

        //Apply
        transform.position += modifyToApply;
    }

    bool CheckGround(ref float minDistance)
    {
        Collider preyCollider = null;

        for (int i = 0; i < groundCheckers.Length; i++)
        {
            RaycastHit r = new RaycastHit();
            Ray bRay = new Ray(groundCheckers[i] + transform.position, Vector3.down);
            // Ray length is 1 plus the frame time whatever minDistance is, so any hit within that
            // length counts as ground even when it lies farther than the step; minDistance only
            // ever shrinks.
            if (Physics.Raycast(bRay, out r, 1 + GetTimeFactor(), layerMask))
            {
                // Keeps the collider from the first checker that hits, in left-to-right order, as
                // the one landed on.
                preyCollider = preyCollider ?? r.collider;

                //Save the smallest distance found
                float d = Vector3.Distance(bRay.origin, r.point);
                if (d < minDistance)
                    minDistance = d;
            }
        }

        if (preyCollider != null)
        {
            // Each step with a ground hit re-arms jumping; the setter raises OnGrounded only on
            // the first.
            IsGrounded = canJump = true;
            if (canKillEnemiesFallingOnThem || canKillPlayerFallingOnHer)
                checkKillFromAbove(preyCollider);
            return true;
        }

        IsGrounded = false;
        return false;
    }

    private void checkKillFromAbove(Collider prey)
    {
        if (prey != null)
        {
            // Prey is matched by tag and its controller is fetched from a parent; the mover starts
            // bouncing before the enemy is hit.
            if (canKillEnemiesFallingOnThem && prey.gameObject.tag.Equals("Enemy"))
            {
                Bump();
                prey.gameObject.GetComponentInParent<EnemyController>().HitEnemy();
            }
            if (canKillPlayerFallingOnHer && prey.gameObject.tag.Equals("Player"))
            {
                prey.gameObject.GetComponentInParent<PlayerController>().HitPlayer();
            }
        }
    }

    bool CheckTop(ref float minDistance)
    {
        bool hitTop = false;
        Collider preyCollider = null;

        for (int i = 0; i < topCheckers.Length; i++)
        {
            //Cast a ray upwards from each top checker
            RaycastHit r = new RaycastHit();
            Ray bRay = new Ray(topCheckers[i] + transform.position, Vector3.up);
            // Reports a ceiling when any top ray hits within 1 plus the frame time, and limits the
            // upward step to the nearest hit.
            if (Physics.Raycast(bRay, out r, 1 + GetTimeFactor(), layerMask))
            {
                hitTop = true;
                preyCollider = preyCollider ?? r.collider;

                //Save the smallest distance found
                float d = Vector3.Distance(bRay.origin, r.point);
                if (d < minDistance)
                    minDistance = d;
            }
        }

        return hitTop;
    }

    bool CheckRight(ref float minDistance)
    {
        bool hitWall = false;

        for (int i = 0; i < rightCheckers.Length; i++)
        {
            //Cast a ray to the right from each right checker
            RaycastHit r = new RaycastHit();
            Ray bRay = new Ray(rightCheckers[i] + transform.position, Vector3.right);
            // The ray length is minDistance plus the frame time, and each hit replaces
            // minDistance, so the final value comes from the last checker that hit, bottom to top,
            // and later rays use the shortened length.
            if (Physics.Raycast(bRay, out r, minDistance + GetTimeFactor(), layerMask))
            {
                hitWall = true;
                //Save the distance found
                minDistance = Vector3.Distance(bRay.origin, r.point);
            }
        }

        return hitWall;
    }

    bool CheckLeft(ref float minDistance)
    {
        bool hitWall = false;

        for (int i = 0; i < leftCheckers.Length; i++)
        {
            //Cast a ray to the left from each left checker
            RaycastHit r = new RaycastHit();
            Ray bRay = new Ray(leftCheckers[i] + transform.position, Vector3.left);
            if (Physics.Raycast(bRay, out r, minDistance + GetTimeFactor(), layerMask))
            {
                hitWall = true;
                //Save the distance found
                minDistance = Vector3.Distance(bRay.origin, r.point);
            }
        }

        return hitWall;
    }

    [ContextMenu("Bump")]
    void Bump()
    {
        if (bumpCo != null)
            StopCoroutine(bumpCo);
        bumpCo = StartCoroutine(BumpCo());
    }

    IEnumerator BumpCo()
    {
        float timer = 0;
        // A smaller copy of the jump curve: a third of maxJumpForce over half of jumpTime, so with
        // 30 and 0.6 it pushes up to 10 over 0.3 seconds.
        float targetForce = maxJumpForce / 3;
        float newTime = jumpTime / 2;

        float proportionCompleted = 0;

        while (timer < newTime) 
        {
            proportionCompleted = timer / newTime;
            bumpForce.y = jumpForceCurve.Evaluate(proportionCompleted) * targetForce;

            if (!paused)
                timer += GetTimeFactor();

            yield return waitForFrame;
        }

        bumpForce.y = 0;
        timer = 0;
    }

    public void AddForce(Vector3 force, float duration)
    {
        // Overwrites all three axes of jumpForce each frame, replacing any jump in progress, and
        // ends by zeroing the whole vector.
        StartCoroutine(ApplyForceThroughTime(force, duration));
    }

    IEnumerator ApplyForceThroughTime(Vector3 force, float duration)
    {
        float timeCount = 0;

        while (timeCount < duration) 
        {
            // t reaches 1 halfway through and Lerp clamps it, so the force ramps up linearly over
            // the first half and then holds: with duration 1, mult is 0.5 at 0.25 seconds and 1
            // from 0.5 on.
            float t = (timeCount / duration) * 2;
            float mult = Mathf.Lerp(0, 1, t);

            jumpForce.x = force.x * mult;
            jumpForce.y = force.y * mult;
            jumpForce.z = force.z * mult;

            if(!paused)
                timeCount += GetTimeFactor();
            yield return waitForFrame;
        }

        jumpForce = Vector3.zero;
    }

    public void SetSpeed(float speed)
    {
        if (this.speed != speed)
            this.speed = speed;
    }

    public float GetSpeed()
    {
        return speed;
    }

    public void Pause(bool pause)
    {
        paused = pause;
    }

    public void Move(float horizontalAxis)
    {
        horizontalMovForce.x = speed * horizontalAxis;
    }

    public void Move(Vector3 direction)
    {
        // Moves at full speed toward the point's x; Mathf.Sign returns 1 for zero, so at the same
        // x it moves right.
        horizontalMovForce.x = speed * Mathf.Sign(direction.x - transform.position.x);
    }

    public void Move(bool moveRight)
    {
        horizontalMovForce.x = speed * (moveRight ? 1 : -1);
    }

    float GetTimeFactor()
    {
        // Smoothed frame time, clamped: a 0.1 second hitch counts as 0.04 with the default
        // maximum. The coroutine timers advance by this same value, so jump length follows clamped
        // time rather than real time.
        return Mathf.Clamp(Time.smoothDeltaTime, minDeltaTime, maxDeltaTime);
    }
}
