/*
 * Orbits the object in a horizontal circle of `radius` about its parent at height `up`, starting
 * from startAngle. Meanwhile the child graphic's uniform scale moves at a steady rate toward
 * finalScl. On level reset it goes back to its start angle and scale and deactivates itself;
 * ItemCollision activates it again when a key is collected.
 */
using UnityEngine;

public class FragMovement : MonoBehaviour
{

    [SerializeField]
    private float radius;

    [SerializeField]
    private float startAngle;

    [SerializeField]
    private float rotateSpd;

    [SerializeField]
    private float up;

    [SerializeField]
    private float finalScl;

    [SerializeField]
    private float sclSpd;

    [SerializeField]
    private GameObject graphic;

    private float angle;
    private float scale;
    private float startScl;

    private void Awake()
    {
        LevelManager.ResetLevel += Resetting;
        // Only the x scale is read, so the graphic is assumed to start uniformly scaled.
        startScl = graphic.transform.localScale.x;
        angle = startAngle;
        // x uses cos and z uses sin, so angle 0 places it at (radius, up, 0).
        transform.localPosition = new Vector3(radius * Mathf.Cos(angle), up, radius * Mathf.Sin(angle));
        scale = startScl;
    }

    private void OnDestroy()
    {
        LevelManager.ResetLevel -= Resetting;
    }

    // Update is called once per frame
    void Update()
    {
        // MoveTowards stops at finalScl exactly. For example, from 1 to 0 at sclSpd 0.5 takes 2
        // seconds.
        scale = Mathf.MoveTowards(scale, finalScl, sclSpd * Time.deltaTime);

        // Mathf.Cos and Mathf.Sin take radians, and the angle wraps at a full turn. For example, with
        // rotateSpd=2 the piece orbits about 2 radians per second.
        angle = Mathf.Repeat(angle + rotateSpd * Time.deltaTime, 2 * Mathf.PI);

        graphic.transform.localScale = new Vector3(scale, scale, scale);

        transform.localPosition = new Vector3(radius * Mathf.Cos(angle), up, radius * Mathf.Sin(angle));
    }

    private void Resetting()
    {
        angle = startAngle;
        transform.localPosition = new Vector3(radius * Mathf.Cos(angle), up, radius * Mathf.Sin(angle));
        // The graphic's own scale is not written here. While the object is inactive Update does
        // not run, so the graphic keeps its last scale until the first Update after reactivation.
        scale = startScl;
        gameObject.SetActive(false);
    }
}
