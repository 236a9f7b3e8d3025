/*
 * Plays the attached particle system when the parent Movement begins a jump and stops it on
 * landing, so smoke shows from jump start to touchdown.
 */
using UnityEngine;

public class ParticleSmoke : MonoBehaviour
{
    private ParticleSystem partSys;

    private Movement mov;

    private void Awake()
    {
        partSys = GetComponent<ParticleSystem>();
        mov = GetComponentInParent<Movement>();
        mov.OnBeginJump += PartPlay;
        mov.OnGrounded += PartStop;
    }

    private void PartPlay()
    {
        partSys.Play();
    }

    private void PartStop()
    {
        partSys.Stop();
    }
}
