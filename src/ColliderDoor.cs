/*
 * Shows prompts while the player stands in a door's trigger and opens the door when Action is
 * pressed with a key. Entering spawns the first prompt. Pressing Action without a key swaps it for
 * the second prompt. Leaving destroys whichever prompt is shown. LevelManager's GetKey event sets
 * the key flag. Its ResetLevel event clears the flag and reactivates the parent object, which is
 * what opening deactivates.
 */
using UnityEngine;

public class ColliderDoor : MonoBehaviour
{

    public GameObject TextPrefab1;
    public GameObject TextPrefab2;

    GameObject TextPrefabInstance1;
    GameObject TextPrefabInstance2;
    bool TextActive1;
    bool TextActive2;

    bool Key;

    [SerializeField]
    [Tooltip("Player's tag")]
    string playerTag = "Player";

    // Use this for initialization
    private void Awake()
    {
        LevelManager.GetKey += GotAKey;
        LevelManager.ResetLevel += Reset;
    }

    private void OnDestroy()
    {
        LevelManager.GetKey -= GotAKey;
        LevelManager.ResetLevel -= Reset;
    }

    private void Reset()
    {
        Key = false;
        // The trigger sits on a child of the door, so reactivating the parent brings the whole
        // door back on reset.
        transform.parent.gameObject.SetActive(true);
    }

    void GotAKey()
    {
        Key = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag.Equals(playerTag))
        {
            Debug.Log("Enter");
            // The flag keeps a second copy of the first prompt from being spawned while one is
            // already shown.
            if (!TextActive1 && TextPrefab1!=null)
            {
                TextPrefabInstance1 = Instantiate(TextPrefab1);
                TextActive1 = true;
                // Parenting to the trigger, with world position kept, places the prompt under the
                // door's hierarchy.
                TextPrefabInstance1.transform.SetParent(transform, true);
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag.Equals(playerTag))
        {
            if (TextActive1)
            {
                Destroy(TextPrefabInstance1);
                TextActive1 = false;
            }
            if (TextActive2)
            {
                Destroy(TextPrefabInstance2);
                TextActive2 = false;
            }
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag.Equals(playerTag))
        {
            if (Input.GetButtonDown("Action") && Key)
            {
                Destroy(TextPrefabInstance1);
                TextActive1 = false;
                transform.parent.gameObject.SetActive(false);
            }
            // Without a key, Action replaces the first prompt with the second. This happens at
            // most once per stay, because TextActive2 stays set until the player exits.
            if (Input.GetButtonDown("Action") && !Key && TextActive2==false && TextPrefab2!=null)
            {
                Destroy(TextPrefabInstance1);
                TextActive1 = false;
                TextPrefabInstance2 = Instantiate(TextPrefab2);
                TextActive2 = true;

                TextPrefabInstance2.transform.SetParent(transform, true);
            }
        }
    }
}
