/*
 * Drives the bat's visual child, swinging it about z between 0 and 180 degrees and snapping its
 * local height according to the Animator's "Attack" bool. Events from the BatBehaviour on a parent
 * toggle that bool, fire the "Die" trigger, and clear state on level reset. Update reads the bool
 * back every frame, so the Animator holds the only state shared between the handlers and the
 * motion.
 */
using UnityEngine;

public class BatAnimator : MonoBehaviour
{
    private Animator animator;

    private BatBehaviour bb;

    [SerializeField]
    private float rotateSpeed;

    private void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        bb = GetComponentInParent<BatBehaviour>();
        // Each subscription here is undone in OnDestroy; otherwise the static ResetLevel event
        // would keep calling into a destroyed object.
        bb.SwitchAttack += AttackAnim;

        LevelManager.ResetLevel += Reset;
        bb.Die += DieAnim;

        animator.SetBool("Attack", false);
    }

    private void OnDestroy()
    {
        bb.SwitchAttack -= AttackAnim;
        LevelManager.ResetLevel -= Reset;
        bb.Die -= DieAnim;
        
    }

    private void Update()
    {
        if (animator.GetBool("Attack"))
        {
            // eulerAngles.z reads back in the range 0 to 360, so the step is tested first and
            // clamped to exactly 0 instead of wrapping to about 359.
            if (transform.eulerAngles.z - rotateSpeed * Time.deltaTime > 0)
            {
                transform.Rotate(0, 0, -rotateSpeed * Time.deltaTime);
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
            }

            if (transform.localPosition.y < 0)
            {
                transform.localPosition = new Vector3(0, 0, 0);
            }
        }
        else
        {
            // This mirrors the attack branch: it climbs toward 180 and clamps there, so the idle
            // pose is upside down.
            if (transform.eulerAngles.z + rotateSpeed * Time.deltaTime < 180)
            {
                transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
            }
            else
            {
                transform.eulerAngles = new Vector3(0, 0, 180);
            }

            // The height is snapped straight to -0.75 with no easing; the attack branch snaps it
            // up to 0.
            if (transform.localPosition.y > -0.75f)
            {
                transform.localPosition = new Vector3(0, -0.75f, 0);
            }
        }
    }

    private void AttackAnim()
    {
        // This flips the flag rather than setting it, so every SwitchAttack must be matched by a
        // second one that ends the attack.
        animator.SetBool("Attack", !animator.GetBool("Attack"));
    }

    private void DieAnim()
    {
        // This only ever raises the graphic to at least 0.3 before the death trigger plays.
        if(transform.localPosition.y < 0.3f)
        {
            transform.localPosition = new Vector3(0, 0.3f, 0);
        }

        animator.SetTrigger("Die");
    }
    private void Reset()
    {
        animator.SetTrigger("Reset");
        animator.SetBool("Attack", false);
    }
}
