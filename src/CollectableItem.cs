/*
 * Pickup trigger: when the player enters, it hides its parent object and raises the static GetItem
 * with its own tag. Level resets bring back every pickup not tagged "Life", while stat resets
 * bring back only "Life" pickups.
 */
using UnityEngine;

public class CollectableItem : MonoBehaviour
{
    [SerializeField, Tooltip("Player's tag")] string playerTag = "Player";

    public static stringDelegate GetItem;

    void Awake()
    {
        LevelManager.ResetLevel += Reset;
        LevelManager.ResetStats += Lifes;
    }

    private void OnDestroy()
    {
        LevelManager.ResetLevel -= Reset;
        LevelManager.ResetStats -= Lifes;
    }

    void Reset()
    {
        if (!tag.Equals("Life"))
            transform.parent.gameObject.SetActive(true);
    }
    void Lifes()
    {
        if (tag.Equals("Life"))
            transform.parent.gameObject.SetActive(true);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals(playerTag))
        {
            // The parent is deactivated so the whole pickup disappears, not just this trigger.
            transform.parent.gameObject.SetActive(false);
            GetItem(gameObject.tag);
        }
    }
}
