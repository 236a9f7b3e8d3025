/*
 * Hits the player when they enter this trigger.
 */
using UnityEngine;

/// <summary>
/// Instadeath for player.
/// </summary>
public class FireKillCollider : MonoBehaviour
{

    public static StandardDelegate YouWin;
    
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            // dir is true when this object is to the right of the player, which tells HitPlayer
            // the side the hit came from.
            bool dir = transform.position.x > other.transform.position.x;
            other.GetComponentInParent<PlayerController>().HitPlayer(dir);
        }
    }
}
