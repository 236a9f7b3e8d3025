/*
 * Keeps the broken-statue pieces hidden until a statue is destroyed, then shows them; five seconds
 * later it returns every piece to its local origin and rotation and hides itself again.
 */
using UnityEngine;
using System.Collections;

public class PiecesPool : MonoBehaviour 
{
	private Collider[] pieces;

	void Awake () 
	{
		pieces = transform.GetChild(0).GetComponentsInChildren<Collider>();
		StatueTeleport.StatueDestroyed += Desapear;
		// The child is switched on here so the pieces show whenever this parent is reactivated;
		// deactivating the parent does not remove the subscription, which only OnDestroy drops.
		transform.GetChild(0).gameObject.SetActive(true);
		gameObject.SetActive(false);
		
	}
	void OnDestroy ()
	{
		StatueTeleport.StatueDestroyed -= Desapear;
	}

	void Desapear ()
	{
		gameObject.SetActive(true);
		StartCoroutine(Time());
	}
	IEnumerator Time ()
	{
		yield return new WaitForSeconds(5);
		TurnOffAll();
	}


	public void TurnOffAll ()
	{
		for (byte i = 0; i < pieces.Length; i++)
		{
			pieces[i].transform.localPosition = Vector3.zero;
			pieces[i].transform.localRotation = Quaternion.identity;
		}
		gameObject.SetActive(false);
	}

}
