using UnityEngine;

public class SimpleCameraScript : MonoBehaviour
{
    [SerializeField]
    private Transform player;

    private void LateUpdate()
    {
        transform.position = new Vector3(player.position.x, transform.position.y, transform.position.z);

        // Looks at the player after following, so the view angle is based on this frame's player
        // position.
        transform.LookAt(player.position);
    }
}
