using UnityEngine;
using System.Collections;
using UnityEngine.UI;
/// <summary>
/// Fadeing class.
/// </summary>
public class FadeIn : MonoBehaviour {

    [SerializeField]
    private Image blackPanel;
    [SerializeField]
    private float fadeInTime = 1f;
    // Use this for initialization
    void Start () {
        // Starts fully opaque so the first frame is solid black.
        blackPanel.color = new Color(0f, 0f, 0f, 1f);
        StartCoroutine(FadeInCo());
    }

    //Coroutine for fading the scene
    IEnumerator FadeInCo() {
        var counter = 0f;
        //This while works for black panel at 0% "solid black" to 100% "invisible"
        while (counter <= fadeInTime) {
            // Alpha falls linearly; with fadeInTime 1 and 0.25 s elapsed, alpha is 0.75. A
            // fadeInTime of 0 divides by zero.
            blackPanel.color = new Color(0f, 0f, 0f, 1f - (counter/fadeInTime));
            counter += Time.deltaTime;
            yield return 0;
        }
        // Disables this object after the fade; the panel is left nearly, not fully, transparent.
        gameObject.SetActive(false);
    }

}
