/*
 * Moves a spear object up and down between two local Y positions in a repeating cycle, shaped by
 * an animation curve over animationTime seconds. A coroutine started in Start advances a timer
 * each frame and writes the new local position. A paused flag, set by the level manager's pause
 * events or by Pause, freezes the timer so the motion resumes where it stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class KillingSpear : MonoBehaviour
{
    [SerializeField] private GameObject spear;
    [SerializeField] [Tooltip("Local position")] private float spearYMinPosition;
    [SerializeField] [Tooltip("Local position")] private float spearYMaxPosition;
    [SerializeField] private float animationTime = 1;
    [SerializeField] private AnimationCurve animationCurve;

    private bool paused;

    void Awake()
    {
        LevelManager.GameOnPaused += SetPaused;
        LevelManager.GameUnPaused += SetUnpaused;
    }

    void OnDestroy()
    {
        LevelManager.GameOnPaused -= SetPaused;
        LevelManager.GameUnPaused -= SetUnpaused;
    }

    void Start()
    {
        StartCoroutine(SpearCo());
    }

    IEnumerator SpearCo()
    {
        Vector3 newPos = spear.transform.localPosition;
        float timer = 0;
        float proportionCompleted = 0;

        while (gameObject.activeSelf)
        {
            if (!paused)
            {
                timer += Time.deltaTime;

                // Past animationTime the timer wraps to zero and the cycle repeats. For example,
                // with animationTime 1, a timer of 1.02 becomes 0 rather than 0.02.
                if (timer > animationTime) timer = 0;

                proportionCompleted = timer / animationTime;

                // The curve maps progress 0..1 to a blend between the two heights, so the curve's
                // shape decides the spear's speed and easing.
                newPos.y = Mathf.Lerp(spearYMinPosition, spearYMaxPosition, animationCurve.Evaluate(proportionCompleted));

                spear.transform.localPosition = newPos;
            }

            yield return 0;
        }
    }

    public void Pause(bool pause)
    {
        paused = pause;
    }

    private void SetPaused()
    {
        Pause(true);
    }

    private void SetUnpaused()
    {
        Pause(false);
    }
}
