/*
 * Base component whose empty HitItem lets subclasses react to being hit.
 */
using UnityEngine;

public class Destroyable : MonoBehaviour
{
    public virtual void HitItem()
    {
    }
}
