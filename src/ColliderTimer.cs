using System.Collections;
using UnityEngine;

public class ColliderTimer : MonoBehaviour {

    LevelManager LM;



    private bool paused;

    public static StandardDelegate StopTime;
    public static StandardDelegate GameWinner;

    private void Awake()
    {
        LM = FindObjectOfType<LevelManager>();

    }

   /// <summary>
   /// GameWinner fires when the player enters, and needs a subscriber.
   /// </summary>
   void OnTriggerEnter(Collider other)
    {
        
        if (other.tag.Equals("Player"))
        {
            GameWinner();
            StopTime();
            StartCoroutine(TimeExit());
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag.Equals("Player"))
        {
            // Leaving the trigger cancels the pending exit countdown.
            StopAllCoroutines();
        }
    }
    public void ExitLevel()
    {
        LM.ExitLevel();
    }
    IEnumerator TimeExit()
    {
        float seconds = 0;

        // seconds never goes negative, so the coroutine ends only when ExitLevel is called once
        // after 2 s, or when it is stopped.
        while (seconds >= 0)
        {
            seconds += paused ? 0 : Time.deltaTime;

            if (seconds >= 2)
            {
                ExitLevel();
                yield break;
            }
            yield return null;

        }


    }
}
