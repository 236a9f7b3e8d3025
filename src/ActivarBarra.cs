/*
 * Fills a loading bar image over a set number of seconds and mirrors the fill as a whole
 * percentage in a text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivarBarra : MonoBehaviour {

    [SerializeField]
    Image BarraCarga;

    [SerializeField]
    Text Horizontal;

    float Contador;

    [SerializeField]
    float time = 5;

    void Start()
    {
        Contador = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // The bar stops updating once Contador passes time. With time 5 and Contador 2.5, the fill
        // is 0.5 and the label reads "50%".
        if (Contador <= time)
        {
            Contador += Time.deltaTime;
            BarraCarga.fillAmount = (Contador / time);
            Horizontal.text = ((int)(100 * BarraCarga.fillAmount)).ToString() + "%";



        }
    }
}
