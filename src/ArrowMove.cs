/*
 * Moves an arrow along world x at a fixed speed and deactivates it after timeToDisable seconds or
 * on a trigger contact. Setup sets the direction and mirrors the mesh, and OnEnable starts the
 * flight, so the object can be reused by activating it again.
 */
using System.Collections;
using UnityEngine;

public class ArrowMove : MonoBehaviour
{
    private bool facingRight;
    [SerializeField]
    private float speed;

    private TrailRenderer trailRenderer;
    [SerializeField]
    private float timeToDisable = 2;

    #region Unity Methods
    private void Awake()
    {
        trailRenderer = GetComponentInChildren<TrailRenderer>();
    }

    private void OnEnable()
    {
        // Clearing the trail removes the points left over from the arrow's previous flight before
        // it starts moving again.
        trailRenderer.Clear();
        StartCoroutine(MoveCo());
    }
    #endregion

    #region Coroutines
    IEnumerator MoveCo()
    {
        float timeCounter = 0;

        // The time is added after each yielded frame. With timeToDisable at 2 and 60 frames a
        // second, the arrow travels for about 120 frames, covering speed * 2 units.
        while (timeCounter < timeToDisable)
        {
            transform.position = new Vector3(transform.position.x + (facingRight ? speed : -speed) * Time.deltaTime, transform.position.y, transform.position.z);
            yield return 0;
            timeCounter += Time.deltaTime;
        }

        gameObject.SetActive(false);
    }
    #endregion

    #region Class Methods
    private void OnTriggerEnter()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    public void Setup(bool facing_right)
    {
        // facingRight starts out false, so a left-facing Setup on a fresh arrow changes nothing.
        // The mesh is only rotated when the direction actually changes.
        if (facingRight != facing_right)
        {
            facingRight = facing_right;
            GameObject arrowMesh = GetComponentInChildren<MeshRenderer>(true).gameObject;
            Quaternion newrotation = arrowMesh.transform.localRotation;
            newrotation.y = newrotation.y > -newrotation.y && facing_right ? newrotation.y : -newrotation.y;
            arrowMesh.transform.localRotation = newrotation;
        }
    }
    #endregion
}
