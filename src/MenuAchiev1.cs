/*
 * When the player enters door 1, reads slot 0's coins, time and dragon key from GameManager and
 * passes them on to the CoinsLevel, TimeLevel and KeyDragon1 listeners.
 */
using UnityEngine;

public class MenuAchiev1 : MonoBehaviour
{
    #region Atributos
    private GameManager GM;
    private GameObject Key;
    #endregion
    #region Eventos
    public static ByteByteDelegate setCoins;
    public static stringByteDelegate setTime;
    public static StandardDelegate setKey;
    #endregion 

    #region Metodos
    private void Awake()
    {
        GM = FindObjectOfType<GameManager>();
        Level1Door.setIndex += GetIndex;
    }
    private void OnDestroy()
    {
        Level1Door.setIndex -= GetIndex;
    }
    void GetIndex(byte index)
    {
        // Door numbers start at 1 while save slots start at 0, so door 1 reads slot 0.
        index -= 1;
        setCoins(GM.GetCoinsLevel(index), index);
        setTime(GM.GetTimeLevel(index), index); 
        if(GM.GetDragonKeys(index)){
            setKey();
        }
    }
    #endregion
}
