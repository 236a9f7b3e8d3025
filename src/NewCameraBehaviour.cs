using UnityEngine;

/// <summary>
/// Script that defines the movement of the camera.
/// 
/// Tries to maintain the player looking in their direction a certain distance from its sides.
/// 
/// By default, the camera's final point and the player are on the same height. If the player is
/// moving upwards, the camera will follow, if the player stays still, the camera will follow on
/// a certain number of seconds. If the player moves faster than a certain speed, the camera
/// will instantly follow towards the direction the player is moving.
/// </summary>
public class NewCameraBehaviour : MonoBehaviour
{
    /* **************
     * CONFIGURABLES
     * **************/

    /// <summary>
    /// Tag of camera's target.
    /// </summary>
    [SerializeField][Tooltip("Tag of camera's target.")]
    private string tagToLookFor;

    /// <summary>
    /// Left-Top boundary, camera can't move beyond these points.
    /// </summary>
    [SerializeField][Tooltip("Left-Top boundary, camera can't move beyond these points.")]
    private Vector2 leftTopLimit;

    /// <summary>
    /// Right-Bottom boundary, camera can't move beyond these points.
    /// </summary>
    [SerializeField][Tooltip("Right-Bottom boundary, camera can't move beyond these points.")]
    private Vector2 rightBottomLimit;

    /// <summary>
    /// Vertical position relative to player.
    /// </summary>
    [SerializeField][Tooltip("Vertical position relative to player.")]
    private float verticalRelative;

    /// <summary>
    /// Max amount of units camera can look above the target.
    /// </summary>
    [SerializeField][Tooltip("Max amount of units camera can look above the target.")]
    private float topRelative;

    /// <summary>
    /// Max amount of units camera can look below the target.
    /// </summary>
    [SerializeField][Tooltip("Max amount of units camera can look below the target.")]
    private float bottomRelative;

    /// <summary>
    /// Max amount of units you can fly upwards before forcing a camera update.
    /// </summary>
    [SerializeField][Tooltip("Max amount of units you can fly upwards before forcing a camera update.")]
    private float topWindow;

    /// <summary>
    /// How far is the target from camera look point (so that you always see more ahead of you
    /// than behind you).
    /// </summary>
    [SerializeField][Tooltip("How far is the target from camera look point (so that you always see more ahead of you than behind you).")]
    private float anchorDist;

    /// <summary>
    /// How far the target needs to be from camera position to change direction of focus.
    /// </summary>
    [SerializeField][Tooltip("How far the target needs to be from camera position to change direction of focus.")]
    private float pushStartDist;

    /// <summary>
    /// Distance from the platform at which the camera starts pointing downwards
    /// </summary>
    [SerializeField][Tooltip("Distance from the platform at which the camera starts pointing downwards")]
    private float snapMargin;

    /// <summary>
    /// Max speed of camera in units per second, must be higher than target's speed.
    /// </summary>
    [SerializeField][Tooltip("Max speed of camera in units per second, must be higher than target's speed.")]
    private Vector2 camSpd;

    /// <summary>
    /// Max speed of look point in units per second, must be higher than target's speed.
    /// </summary>
    [SerializeField][Tooltip("Max speed of look point in units per second, must be higher than target's speed.")]
    private Vector2 lookSpd;

    /// <summary>
    /// Camera inverse acceleration, kind of.
    /// </summary>
    [SerializeField][Tooltip("Camera inverse acceleration, kind of.")]
    private Vector2 camAccTime;

    /// <summary>
    /// Camera inverse acceleration, kind of.
    /// </summary>
    [SerializeField][Tooltip("Camera inverse acceleration, kind of.")]
    private Vector2 lookAccTime;

    /// <summary>
    /// Direction target is looking at when camera activates.
    /// </summary>
    [SerializeField][Tooltip("Direction target is looking at when camera activates.")]
    private int dir;

    /* ********
     * PERMITE
     * ********/

    /// <summary>
    /// Player's script.
    /// </summary>
    private Movement playerScr;

    /// <summary>
    /// Player's transform.
    /// </summary>
    private Transform target;

    /// <summary>
    /// Necessary distance for teleportation.
    /// </summary>
    private float teleportedDistance;

    /// <summary>
    /// Camera's position.
    /// </summary>
    private Vector2 cam;

    /// <summary>
    /// Point camera is looking at.
    /// </summary>
    private Vector2 look;

    /// <summary>
    /// look's position relative to cam's position.
    /// </summary>
    private Vector2 relativeLook;

    /// <summary>
    /// Camera's speed.
    /// </summary>
    private Vector2 speedCam;

    /// <summary>
    /// Look point's speed.
    /// </summary>
    private Vector2 speedLook;

    /// <summary>
    /// Most Recent distance between the camera and the player
    /// </summary>
    private float differencePrevious;

    /// <summary>
    /// True if the player is on the ground.
    /// </summary>
    private bool onGround;

    /// <summary>
    /// Target for vertical update
    /// </summary>
    private float vTarget;

    /// <summary>
    /// Looks up the target by tag twice; both lookups must find an object carrying this tag, with a
    /// Movement in its parents, or Awake throws.
    /// </summary>
    private void Awake()
    {
        playerScr = GameObject.FindWithTag(tagToLookFor).GetComponentInParent<Movement>();
        target = GameObject.FindWithTag(tagToLookFor).GetComponentInParent<Transform>();
        // Teleport threshold is the push distance plus the farthest the camera can travel in one
        // longest allowed frame; e.g. pushStartDist 2, camSpd (8, 5), maximumDeltaTime 0.333 gives
        // about 4.67 units.
        teleportedDistance = pushStartDist + ((camSpd.y > camSpd.x) ? camSpd.y : camSpd.x) * Time.maximumDeltaTime;
        playerScr.OnGrounded += PSnapping;
        playerScr.OnLeaveGround += Jumped;
        // LoseLife is static, so OnDestroy must unsubscribe or the handler outlives this camera.
        PlayerController.LoseLife += SceneReset;
        SceneReset();
    }

    private void OnDestroy()
    {
        playerScr.OnGrounded -= PSnapping;
        playerScr.OnLeaveGround -= Jumped;
        PlayerController.LoseLife -= SceneReset;
    }

    /// <summary>
    /// Initializes camera
    /// </summary>
    private void SceneReset()
    {
        // Zeroing the SmoothDamp velocities stops the next Update from carrying momentum from
        // before the reset.
        speedCam = Vector2.zero;
        speedLook = Vector2.zero;
        differencePrevious = 0;
        relativeLook.x = dir * anchorDist;
        relativeLook.y = 0;
        onGround = false;
        vTarget = bottomRelative;
        cam.x = target.position.x;
        cam.y = target.position.y + verticalRelative;
        // The camera is clamped after the vertical offset is applied, so near a limit it may not
        // sit verticalRelative above the target.
        cam = KeepInBounds(cam, leftTopLimit, rightBottomLimit);
        look.x = target.position.x;
        look.y = target.position.y;
        look = KeepInBounds(look, leftTopLimit, rightBottomLimit);
        transform.position = new Vector3(cam.x, cam.y, transform.position.z);
        transform.LookAt(new Vector3(look.x, look.y, target.position.z));
    }

    private void Update()
    {
        bool autoSmooth = false;

        // Falling more than snapMargin below the camera's resting height takes priority over being
        // on the ground and aims the look point down.
        if (target.position.y < cam.y - verticalRelative - snapMargin)
        {
            vTarget = -bottomRelative;
            autoSmooth = true;
        }
        else if (onGround)
        {
            vTarget = topRelative;
            autoSmooth = true;
        }

        // The camera only chases forward along dir; when the target is level with or behind it,
        // the horizontal velocity is dropped so it does not drift back.
        if (dir * cam.x < dir * target.position.x)
        {
            cam.x = Mathf.SmoothDamp(cam.x, target.position.x, ref speedCam.x, camAccTime.x, camSpd.x);
        }
        else
            speedCam.x = 0;

        if (autoSmooth)
            cam.y = Mathf.SmoothDamp(cam.y, target.position.y + verticalRelative, ref speedCam.y, camAccTime.y, camSpd.y);

        // Caps how far the target can rise above the camera before it is dragged up, even when
        // autoSmooth is off.
        cam.y = Mathf.Max(cam.y, target.position.y - topWindow);
        cam = KeepInBounds(cam, leftTopLimit, rightBottomLimit);

        // Flips only on the frame the target first passes pushStartDist behind the camera, using
        // the previous frame's gap so it does not flip every frame.
        if (dir * (cam.x - target.position.x) > pushStartDist && dir * differencePrevious < pushStartDist)
        {
            SwitchDirection();
        }

        // Runs after clamping and any flip, so a reset overwrites the whole frame's motion.
        if (IsTooFar())
        {
            SceneReset();
        }

        if (autoSmooth)
            relativeLook.y = Mathf.SmoothDamp(relativeLook.y, vTarget, ref speedLook.y, lookAccTime.y, lookSpd.y);

        // relativeLook is smoothed freely, but the look offset it yields stays within
        // [-bottomRelative, topRelative].
        look.y = cam.y + Mathf.Clamp(relativeLook.y, -bottomRelative, topRelative);

        // The horizontal look offset eases toward the side given by dir, so a flip pans the view
        // across instead of snapping.
        relativeLook.x = Mathf.SmoothDamp(relativeLook.x, dir * anchorDist, ref speedLook.x, lookAccTime.x, lookSpd.x);
        look.x = cam.x + Mathf.Clamp(relativeLook.x, -anchorDist, anchorDist);
        
        look = KeepInBounds(look, leftTopLimit, rightBottomLimit);
        transform.position = new Vector3(cam.x, cam.y, transform.position.z);
        transform.LookAt(new Vector3(look.x, look.y, target.position.z));

        // Stored after this frame's move so the next frame's flip check can detect a crossing.
        differencePrevious = cam.x - target.position.x;
    }

    /// <summary>
    /// 2D polygonal clamping
    /// </summary>
    /// <param name="point">Point</param>
    /// <param name="leftTop">Left-Top vertex</param>
    /// <param name="rightBottom">Right-Bottom vertex</param>
    /// <returns>Point clamped to space</returns>
    private Vector2 KeepInBounds(Vector2 point, Vector2 leftTop, Vector2 rightBottom)
    {
        point.x = Mathf.Clamp(point.x, leftTop.x, rightBottom.x);
        // The y bounds are swapped relative to x because the left-top limit holds the larger y.
        point.y = Mathf.Clamp(point.y, rightBottom.y, leftTop.y);

        return point;
    }

    /// <summary>
    /// 3D polygonal clamping
    /// </summary>
    /// <param name="point">Point</param>
    /// <param name="leftTopFront">Left-Top-Front vertex</param>
    /// <param name="rightBottomBack">Right-Bottom-Back vertex</param>
    /// <returns>Point clamped to space</returns>
    private Vector3 KeepInBounds(ref Vector3 point, Vector3 leftTopFront, Vector3 rightBottomBack)
    {
        point.x = Mathf.Clamp(point.x, leftTopFront.x, rightBottomBack.x);
        point.y = Mathf.Clamp(point.y, rightBottomBack.y, leftTopFront.y);
        point.z = Mathf.Clamp(point.z, leftTopFront.z, rightBottomBack.z);

        return point;
    }

    /// <summary>
    /// Checks if target is too far for camera to gradually travel the distance (due to speedLimit setting)
    /// </summary>
    /// <returns>True if the target is too far</returns>
    private bool IsTooFar()
    {
        // Each axis is checked against the same distance on its own, not the diagonal.
        if (Mathf.Abs(cam.x - target.position.x) > teleportedDistance
            || Mathf.Abs(cam.y - target.position.y) > teleportedDistance)
        {
            //This system forces teleportation before player could backtrack and escape camera
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Directs camera to look at target's other side.
    /// </summary>
    private void SwitchDirection()
    {
        // dir is expected to be 1 or -1; with 0 the forward-chase and flip tests never pass.
        dir *= -1;
    }

    private void PSnapping()
    {
        onGround = true;
    }

    private void Jumped()
    {
        onGround = false;
    }

}
