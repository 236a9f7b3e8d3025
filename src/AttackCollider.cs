/*
 * Trigger hitbox that passes a hit to whatever entered it, as long as that object's tag is in the
 * configured list. It looks up the matching controller on the target's parent chain and calls its
 * hit method.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttackCollider : MonoBehaviour
{
    #region Attributes
    [SerializeField, Tooltip("Tag of the entity who will be hit y the collider")]
    private List<string> targetTags = new List<string>();
    #endregion

    #region Unity Methods
    private void OnTriggerEnter(Collider other)
    {
        // A tag that is in the list but has no case below reaches the default branch and only logs
        // a warning.
        if (targetTags.Contains(other.tag))
        {
            switch (other.tag)
            {
                case "Player":
                    // This is true when the hitbox is to the right of the player; for example, a
                    // collider at x = 5 and a player at x = 3 pass true.
                    bool right = transform.position.x > other.transform.position.x;
                    other.GetComponentInParent<PlayerController>().HitPlayer(right);
                    break;
                case "Enemy":
                    other.GetComponentInParent<EnemyController>().HitEnemy();
                    break;
                case "Destroyable":
                    other.GetComponentInParent<Destroyable>().HitItem();
                    break;
                default:
                    Debug.LogWarning("Target tag is not defined", gameObject);
                    break;
            }
        }
    }
    #endregion
}
