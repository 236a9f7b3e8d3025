/*
 * Shows a level's collected coins against a fixed total in a TextMeshPro label. The label updates
 * whenever one of the three achievement menus raises setCoins with a coin count and a 0-based
 * level slot.
 */
using UnityEngine;
using TMPro;

public class CoinsLevel : MonoBehaviour
{
    #region Atributos
    private TextMeshProUGUI myText;
    #endregion

    #region Metodos
    private void Awake()
    {
        myText = GetComponent<TextMeshProUGUI>();
        MenuAchiev1.setCoins += ShowCoins;
        MenuAchiev2.setCoins += ShowCoins;
        MenuAchiev3.setCoins += ShowCoins;
    }

    private void OnDestroy()
    {
        MenuAchiev1.setCoins -= ShowCoins;
        MenuAchiev2.setCoins -= ShowCoins;
        MenuAchiev3.setCoins -= ShowCoins;
    }
    /// <summary>
    /// The slot chooses the total. ToString("#00") pads to at least two digits, so 7 coins on slot
    /// 0 reads "07/97" while 123 keeps all three digits. Slots above 2 only log.
    /// </summary>
    void ShowCoins(byte coins, byte index)
    {
        switch (index)
        {
            case 0:
                myText.text = coins.ToString("#00") + "/97";
                break;
            case 1:
                myText.text = coins.ToString("#00") + "/218";
                break;
            case 2:
                myText.text = coins.ToString("#00") + "/232";
                break;
            default:
                Debug.Log("Error!");
                break;
        }
    }
    #endregion
}
