/*
 * Moves the object back and forth. After a one-off startDelay, each leg waits `delay` seconds and
 * then slides along `move` at `speed`. At the end of a leg the base point jumps to the endpoint,
 * `move` is reversed and the wait restarts, so the object shuttles between its start and
 * start+move.
 */
using UnityEngine;

public class LoopMove : MonoBehaviour
{
    [SerializeField]
    private float speed;

    [SerializeField]
    private float delay;

    [SerializeField]
    private float startDelay;

    [SerializeField]
    private Vector3 move;

    private Vector3 initPos;
    private Vector3 tempPos;

    private float timer;
    private float startTimer;

    private void Awake()
    {
        timer = 0;
        startTimer = 0;
        // The start position is captured once, and later position writes replace any outside
        // change to it.
        initPos = transform.position;
        tempPos = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {
        if (startTimer < startDelay)
        {
            startTimer += Time.deltaTime;
        }
        else
        {
            if (timer < delay)
            {
                timer += Time.deltaTime;
            }
            else
                MoveToPoint();

            // This write happens every frame after the start delay, including during each wait.
            transform.position = initPos + tempPos;
        }
    }

    private void MoveToPoint()
    {
        // A step that would reach or pass the full length is not taken. Instead the base moves to
        // the exact endpoint, so the last part of a leg, up to one step, is covered in a jump.
        if (Vector3.Magnitude(tempPos + Vector3.Normalize(move) * speed * Time.deltaTime) < Vector3.Magnitude(move))
        {

            tempPos += Vector3.Normalize(move) * speed * Time.deltaTime;

        }
        else
        {
            initPos = initPos + move;
            // Reversing `move` and zeroing timer sets up the return leg and its wait.
            move = -move;
            tempPos = Vector3.zero;
            timer = 0;
        }
    }

}
