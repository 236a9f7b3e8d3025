/*
 * Notifies Destroiy listeners, then hides the statue's renderer and collider before the base hit
 * logic runs; a level reset shows it again.
 */
using UnityEngine;

public class Statue : Destroyable 
{
	private MeshRenderer myRenderer;
	private Collider myCollider;
	public StandardDelegate Destroiy;

	void Awake () 
	{
        LevelManager.ResetLevel += Reset;
        myRenderer = GetComponentInChildren<MeshRenderer>();
		myCollider = GetComponentInChildren<Collider>();
	}

    void Reset()
    {
        myRenderer.enabled = true;
        myCollider.enabled = true;
    }

    void OnDestroy()
    {
        LevelManager.ResetLevel -= Reset;
    }

    public override void HitItem() 
	{
		// Listeners run first, while the statue is still visible and its position is current.
		Destroiy();
		myRenderer.enabled = false;
		myCollider.enabled = false;
		base.HitItem();
	}

}
