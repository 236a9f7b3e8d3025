/*
 * Lets the player pull a lever by pressing Action inside its trigger. It raises activateLever and
 * then lifts the assigned door.
 */
using UnityEngine;

public class ColliderLever : MonoBehaviour
{
    [SerializeField]
    GameObject Door;

    public event StandardDelegate activateLever;

    private void Awake()
    {
        LevelManager.ResetLevel += Reset;
    }

    private void OnDestroy()
    {
        LevelManager.ResetLevel -= Reset;
    }

    private void Reset()
    {
        
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag.Equals("Player") && Input.GetButtonDown("Action"))
        {
            activateLever();
            MovingDoor();
        }
    }
    
    void MovingDoor()
    {
        // Adds Vector3.up four times within one call, so the door jumps 4 units in a single frame.
        for (float i = 0; i < 4; i++)
        {
            Door.transform.position += Vector3.up;
        }
    }
}
