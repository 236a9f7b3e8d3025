/*
 * Spins the item about its local y axis at rotateSpeed degrees per second while bobbing it up and
 * down. The bob speed ramps by acc each frame between about -bouncing and +bouncing, and the
 * position moves by that speed times deltaTime.
 */
using UnityEngine;

public class ItemRotation : MonoBehaviour
{
    [SerializeField]
    private float rotateSpeed;

    [SerializeField]
    private float bouncing;

    [SerializeField]
    private float acc;

    private float speed;

    private bool isGoingUp;

    void Awake()
    {
        speed = 0;
        isGoingUp = true;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 rot = new Vector3(0, rotateSpeed * Time.deltaTime, 0);
        transform.Rotate(rot);

        // The direction flips only after the speed passes the bound, so the peak can exceed
        // bouncing by up to acc. For example, with acc 0.1 and bouncing 1, the speed climbs for
        // about 11 frames before turning.
        if (speed > bouncing)
        {
            isGoingUp = false;
        }
        else if (speed < -bouncing)
        {
            isGoingUp = true;
        }

        if (isGoingUp)
        {
            speed += acc;
        }
        else
        {
            speed -= acc;
        }

        transform.position = new Vector3(transform.position.x, transform.position.y + speed * Time.deltaTime, transform.position.z);


    }
}
