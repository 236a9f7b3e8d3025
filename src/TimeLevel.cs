/*
 * Shows a level's best time from the achievement menus and lights up to three trophy objects
 * according to per-slot thresholds. Door exits raise Reset, which turns every trophy off. ShowTime
 * only ever turns trophies on, so each display depends on the reset from the previous visit.
 */
using UnityEngine;
using TMPro;

public class TimeLevel : MonoBehaviour
{
    #region Atributos
    private TextMeshProUGUI myText;
    /// <summary>
    /// Lit from the fastest tier down: the fastest times light all three, slower times fewer, and
    /// the last entry is lit for any time that earns a trophy.
    /// </summary>
    [SerializeField] private GameObject[] trofeos;
    #endregion
    #region Metodos
    private void Awake()
    {
        myText = GetComponent<TextMeshProUGUI>();
        MenuAchiev1.setTime += ShowTime;
        MenuAchiev2.setTime += ShowTime;
        MenuAchiev3.setTime += ShowTime;
        Level1Door.Reset += Desactivate;
        Level2Door.Reset += Desactivate;
        Level3Door.Reset += Desactivate;
        Desactivate();
    }

    private void OnDestroy()
    {
        MenuAchiev1.setTime -= ShowTime;
        MenuAchiev2.setTime -= ShowTime;
        MenuAchiev3.setTime -= ShowTime;
        Level1Door.Reset -= Desactivate;
        Level2Door.Reset -= Desactivate;
        Level3Door.Reset -= Desactivate;
    }
    /// <summary>
    /// time is digits in MMSS form and must be at least two characters. "0130" shows "01''
    /// 30 '" and converts to 130.
    /// </summary>
    void ShowTime(string time, byte index)
    {
        string minutos = time.Substring(0,2);
        string segundos = time.Substring(2);
        myText.text = minutos +  "'' "  + segundos + " '";
        // Converting the whole string reads MMSS as one number, so the thresholds below compare in
        // the same form. Non-numeric text makes Convert.ToInt32 throw after the label is already
        // set.
        int numeroConvertido = System.Convert.ToInt32(time);
        // A stored time of 0 counts as no time: raised to 10000, it fails every branch below, so
        // no trophy lights, and the same holds for 10000 or more.
        if(numeroConvertido == 0){
            numeroConvertido += 10000;
        }
        // Example on slot 0: "0045" becomes 45, which is past 30 but within 130, so trophies 1 and
        // 2 light; "0200" becomes 200 and lights only trophy 2.
        switch (index)
        {
            case 0:
                if(numeroConvertido <= 30){
                    trofeos[0].SetActive(true);
                    trofeos[1].SetActive(true);
                    trofeos[2].SetActive(true);
                }
                else if(numeroConvertido > 30 && numeroConvertido <= 130){
                    trofeos[1].SetActive(true);
                    trofeos[2].SetActive(true);
                }
                else if(numeroConvertido > 130 && numeroConvertido < 10000){
                    trofeos[2].SetActive(true);
                }
                break;
            case 1:
                if(numeroConvertido <= 250){
                    trofeos[0].SetActive(true);
                    trofeos[1].SetActive(true);
                    trofeos[2].SetActive(true);
                }
                else if(numeroConvertido > 250 && numeroConvertido <= 530){
                    trofeos[1].SetActive(true);
                    trofeos[2].SetActive(true);
                }
                else if(numeroConvertido > 530 && numeroConvertido < 10000){
                    trofeos[2].SetActive(true);
                }
                break;
            case 2:
                if(numeroConvertido <= 500){
                    trofeos[0].SetActive(true);
                    trofeos[1].SetActive(true);
                    trofeos[2].SetActive(true);
                }
                else if(numeroConvertido > 500 && numeroConvertido <= 750){
                    trofeos[1].SetActive(true);
                    trofeos[2].SetActive(true);
                }
                else if(numeroConvertido > 750 && numeroConvertido < 10000){
                    trofeos[2].SetActive(true);
                }
                break;
            default:
                Debug.Log("Error!");
                break;
        }
    }

    /// <summary>
    /// Also runs in Awake so the panel starts with no trophies showing; it does not clear the time
    /// label.
    /// </summary>
    void Desactivate(){
        for(int i = 0; i < trofeos.Length; i++)
        {
            trofeos[i].SetActive(false);
        }
    }
    #endregion
}
