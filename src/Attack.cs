/*
 * Owns one attack collider object: it can mirror the collider's local x position to either side of
 * the owner, and it can switch the collider on for a set number of seconds.
 */
using UnityEngine;

public class Attack : MonoBehaviour
{
    #region Attributes
    [SerializeField]
    private GameObject attackCollider;
    [SerializeField, Tooltip("How many seconds will the collider be enabled")]
    private float secondsActiveCollider;
    #endregion

    #region Class Methods
    public void FlipCollider()
    {
        // Mirrors x every time it is called, so two calls in a row put the collider back where it
        // started.
        Vector3 newPos = attackCollider.transform.localPosition;
        newPos.x = -newPos.x;
        attackCollider.transform.localPosition = newPos;
    }

    public void FlipCollider(bool right)
    {
        Vector3 newPos = attackCollider.transform.localPosition;
        // Keeps a positive x when facing right and negates it in every other case. For example, x
        // = 0.5 facing right stays 0.5, and x = -0.5 facing right becomes 0.5.
        newPos.x = newPos.x > -newPos.x && right ? newPos.x : -newPos.x;
        attackCollider.transform.localPosition = newPos;
    }

    public void ActiveAttackCollider()
    {
        Debug.Log("Entra");
        EnableAttackCollider();
        // Invoke looks the method up by its name as a string, so renaming DisableAttackCollider
        // silently stops the collider from switching off.
        Invoke("DisableAttackCollider", secondsActiveCollider);
    }

    public void EnableAttackCollider()
    {
        attackCollider.SetActive(true);
    }

    public void DisableAttackCollider()
    {
        attackCollider.SetActive(false);
    }
    #endregion
}
