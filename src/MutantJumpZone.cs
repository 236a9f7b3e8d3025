/*
 * Lets a mutant jump only while inside this trigger, turning its jump permission on when any of
 * its colliders enters and off when it leaves.
 */
using UnityEngine;

public class MutantJumpZone : MonoBehaviour {

	
	void OnTriggerEnter (Collider other) 
	{
		MutantController m = other.GetComponentInParent<MutantController>();

		if (m)
			m.SetCanJump(true);
	}

	void OnTriggerExit (Collider other) 
	{
        MutantController m = other.GetComponentInParent<MutantController>();

        if (m)
            m.SetCanJump(false);
    }
}
