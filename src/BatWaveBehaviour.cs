/*
 * Moves a bat along a cosine wave while its renderer is seen by any camera, and freezes it while
 * unseen. The y value is absolute, height*cos(x/length), so the wave is fixed to world x around
 * y=0 rather than to the bat's start. Once the bat leaves view it stops and re-aims its horizontal
 * direction at the player for the next pass.
 */
using UnityEngine;

public class BatWaveBehaviour : EnemyController
{
    private Transform target;

    [SerializeField]
    [Tooltip("Wave amplitude")]
    private float height;

    [SerializeField]
    [Tooltip("Wavelenght")]
    private float length;

    [SerializeField]
    [Tooltip("Bat horizontal speed")]
    private float speed;

    private bool visible;
    private Renderer rend;

    private float batX, batY;
    private void Awake()
    {
        target = GameObject.FindWithTag("Player").GetComponent<Transform>();
        rend = GetComponentInChildren<Renderer>();
        visible = false;
    }

    private void Update()
    {
        if (!paused)
        {
            if (visible)
            {
                batX = transform.position.x + speed * Time.deltaTime;
                // For example, with length=2 and height=3, y is 3 at x=0 and -3 near x=6.28.
                batY = Mathf.Cos(batX / length) * height;
                transform.position = new Vector3(batX, batY, transform.position.z);

                // The bat leaving view is what ends a pass. Until the first reset, the serialized
                // sign of speed sets the direction.
                if (!rend.isVisible)
                {
                    visible = false;
                    ResetValues();
                }
            }
            else
            {
                if (rend.isVisible)
                {
                    visible = true;
                }
            }
        }

    }

    private void ResetValues()
    {
        // Only the sign changes; the player's x at this moment fixes the whole next pass.
        speed = Mathf.Abs(speed) * Mathf.Sign(target.position.x - transform.position.x);
    }

    protected override void ResetPosition()
    {
        visible = false;

        ResetValues();

        transform.position = initPosition;
        gameObject.SetActive(true);
    }

    public override void Pause(bool pause)
    {
        paused = pause;
    }

}
