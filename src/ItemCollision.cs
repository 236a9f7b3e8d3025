/*
 * Plays a pickup effect chosen by the tag that CollectableItem.GetItem passes. Every listed tag
 * but "Activator" starts an effect: particle systems for the shield, item life and life, or
 * showing the frag object for the dragon key. In Awake the frag object also takes the key's mesh,
 * when a key exists in the scene.
 */
using UnityEngine;

public class ItemCollision : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem shield;

    [SerializeField]
    private ParticleSystem coin;

    [SerializeField]
    private ParticleSystem life;

    [SerializeField]
    private GameObject fragObj;

    private void Awake()
    {
        CollectableItem.GetItem += PlayParticles;
        // The frag takes the key's mesh so the effect matches the collected key. MeshFilter.mesh
        // gives an instance of that mesh.
        GameObject dragonKey = GameObject.FindGameObjectWithTag("DragonKey");

        // With no object tagged DragonKey, the frag keeps the mesh it already had.
        if (dragonKey != null)
        {
            Mesh fragMesh = dragonKey.GetComponentInChildren<MeshFilter>().mesh;
            fragObj.GetComponentInChildren<MeshFilter>(true).sharedMesh = fragMesh;

        }
    }

    private void OnDestroy()
    {
        CollectableItem.GetItem -= PlayParticles;
    }

    private void PlayParticles(string tag)
    {
        // Tags are matched exactly and by case. Any tag not listed does nothing, as does
        // "Activator".
        switch (tag)
        {
            case "DragonKey":
                // FragMovement hides this object again on level reset, so each collection shows it
                // once more.
                fragObj.SetActive(true);
                break;
            case "Shield":
                shield.Play();
                break;
            case "ItemLife":
                // The "ItemLife" tag plays the coin particles.
                coin.Play();
                break;
            case "Life":
                life.Play();
                break;
            case "Activator":
                break;
        }
    }

}
