using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;

/// <summary>
/// Father class of every enemy type
/// </summary>
public class EnemyController : MonoBehaviour {

    /// <summary>
    /// Spawn position captured once in Awake; every level reset returns the enemy here.
    /// </summary>
    protected Vector3 initPosition;
    protected bool paused;
    // Use this for initialization
    protected virtual void Awake() {
        initPosition = transform.position;

        // Subscriptions are static events, so they must be removed in OnDestroy or a destroyed
        // enemy would still receive resets and pauses.
        LevelManager.ResetLevel += ResetPosition;
        LevelManager.GameOnPaused += Pause;
        LevelManager.GameUnPaused += UnPause;
    }
    void OnDestroy() {
        LevelManager.ResetLevel -= ResetPosition;
        LevelManager.GameOnPaused -= Pause;
        LevelManager.GameUnPaused -= UnPause;
    }
    /// <summary>
    /// Restore the position and show this instance
    /// </summary>
    protected virtual void ResetPosition() {
        // Position is restored before reactivation so the object never appears for a frame at the
        // place it died.
        transform.position = initPosition;
        gameObject.SetActive(true);

        // Clears any dissolve left from a previous death, since the property block persists on the
        // renderers.
        Undissolve();
    }

    public virtual void HitEnemy() {
        gameObject.SetActive(false);
    }
    void Pause() {
        Pause(true);
    }
    void UnPause() {
        Pause(false);
    }
    /// <summary>
    /// Pause the enemy AI
    /// </summary>
    /// <param name="pause">True: AI Paused, False: AI Unpaused </param>
    public virtual void Pause(bool pause) {
        paused = pause;
    }
    /// <summary>
    /// Co-routine that dissolve the specified object.
    /// </summary>
    /// <returns>The coroutine enumerator.</returns>
    /// <param name="timeToWait">Dissolve effect start time.</param>
    public IEnumerator DissolveCo(float timeToWait) {
        // Default delay of 3 seconds comes from Dissolve, leaving time for the death reaction
        // before fading.
        yield return new WaitForSeconds(timeToWait);
        Renderer[] renders = GetComponentsInChildren<Renderer>();
        float dissolveAmount = 0f;
        float dissolveMultiplier = 0.5f;
        // The amount rises by smoothDeltaTime * 0.5 per renderer step, so with one renderer the
        // fade takes about 2 seconds; more renderers share one counter and each gets a later,
        // higher value.
        while (dissolveAmount <= 1f) {
            foreach (var ren in renders) {
                MaterialPropertyBlock block = new MaterialPropertyBlock();
                ren.GetPropertyBlock(block);
                block.SetFloat("_DissolveAmount", dissolveAmount);
                dissolveAmount += Time.smoothDeltaTime * dissolveMultiplier;
                ren.SetPropertyBlock(block);
                // Yields once per renderer, not once per frame, so each renderer is updated on a
                // different frame.
                yield return 0;
            }
        }
    }
    /// <summary>
    /// The coroutine keeps running only while this object stays active.
    /// </summary>
    public void Dissolve(float timeToWait = 3f) {
        StartCoroutine(DissolveCo(timeToWait));
    }
    public void Undissolve() {
        Renderer[] renders = GetComponentsInChildren<Renderer>();
        foreach (Renderer ren in renders) {
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            ren.GetPropertyBlock(block);
            block.SetFloat("_DissolveAmount", 0f);
            ren.SetPropertyBlock(block);
        }
    }
}
