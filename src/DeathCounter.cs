/*
 * Fades a UI image. Each LoseLife sets ded, the alpha rises by persecond per second to 1, then
 * EndDeathAnimation fires once and the image fades back to 0. Alpha starts at 1, so the image
 * begins opaque and fades out on scene start.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeathCounter : MonoBehaviour
{
    [SerializeField]
    private float persecond;

    public static StandardDelegate EndDeathAnimation;

    private Image image;

    private float alpha;

    private bool ded;

    private void Awake()
    {
        ded = false;
        PlayerController.LoseLife += StartCounting;
        alpha = 1;
        image = this.GetComponentInChildren<Image>();
    }

    private void OnDestroy()
    {
        PlayerController.LoseLife -= StartCounting;
    }

    // Update is called once per frame
    private void Update()
    {
        if (ded)
        {
            if (alpha < 1)
            {
                // The alpha can overshoot 1 or dip below 0 by up to one frame's step before the
                // checks stop it.
                alpha += persecond * Time.deltaTime;
            }
            else
            {
                //animation end
                EndDeathAnimation();
                // Clearing ded after the invoke makes the event fire once per death and starts the
                // fade-out on the next frame.
                ded = false;
            }
        }
        else
        {
            if(alpha > 0)
            { 
                alpha -= persecond * Time.deltaTime;
            }
        }

        // Only the alpha is changed; the image keeps its RGB.
        image.color = new Vector4(image.color.r, image.color.g, image.color.b, alpha);
    }

    private void StartCounting()
    {
        ded = true;
    }
}
