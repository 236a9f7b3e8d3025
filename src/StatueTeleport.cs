/*
 * When its statue is destroyed, moves the broken-statue object to the statue's position and then
 * raises the static StatueDestroyed event.
 */
using UnityEngine;

public class StatueTeleport : MonoBehaviour 
{
	public static StandardDelegate StatueDestroyed;
	
	[SerializeField]
	private GameObject statueBroken;

	void Awake () 
	{
		GetComponent<Statue>().Destroiy += Teleport;
	}
	void Teleport ()
	{
		statueBroken.transform.position = transform.position;
        StatueDestroyed();
	}
}
