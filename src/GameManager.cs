/*
 * Holds one Game save record for the whole session, loaded through SaveLoad on Awake. It exposes
 * the record's per-level coins, times and dragon keys by 0-based slot, along with lives, item
 * lives and a saved index. The object survives scene loads and discards later copies of itself.
 * Door events feed Level, which keeps the door number the player picked so that scenes loaded
 * afterwards can read it through GetLevel.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    
    #region Atributos
    [SerializeField] private Game current;
    private byte vida;
    private byte monedas;
    private byte index;
    #endregion

    #region Metodos
    /// <summary>
    /// The slot goes straight into the record's array; the achievement menus pass the door number
    /// minus one.
    /// </summary>
    public byte GetCoinsLevel(byte index)
    {
        return current.CoinsLevel[index];
    }
    /// <summary>
    /// Setters change only the in-memory record, which reaches storage only when SaveGame runs.
    /// </summary>
    public void SetCoinsLevel(byte CoinsLevel, byte index)
    {
        current.CoinsLevel[index] = CoinsLevel;
    }
    public string GetTimeLevel(byte index)
    {
        return current.TimeLevel[index];
    }
    public void SetTimeLevel(string TimeLevel, byte index)
    {
        current.TimeLevel[index] = TimeLevel;
    }
    public bool GetDragonKeys(byte index)
    {
        return current.DragonKeys[index];
    }
    public void SetDragonKeys(bool DragonKeys, byte index)
    {
        current.DragonKeys[index] = DragonKeys;
    }
    public byte GetitemsLifes()
    {
        return current.itemsLifes;
    }
    public void SetitemsLifes(byte itemsLifes)
    {
        current.itemsLifes = itemsLifes;
    }
    public byte Getlifes()
    {
        return current.lifes;
    }

    public void Setlifes(byte lifes)
    {
        current.lifes = lifes;
    }
    /// <summary>
    /// Returns the saved index. GetLevel below returns the door number chosen in this session.
    /// </summary>
    public byte GetIndex(){
        return current.index;
    }
    public void SetIndex(byte index){
        current.index = index;
    }
    private void Awake()
    {
        // Loading comes first so that every getter used below reads the saved record.
        LoadGame();
        Level1Door.IndexNum += Level;
        Level2Door.IndexNum += Level;
        Level3Door.IndexNum += Level;
        DontDestroyOnLoad(this);
        // A second GameManager destroys itself, but Destroy takes effect at the end of the frame.
        // It therefore still saves its freshly loaded record and runs the rest of Awake, and its
        // OnDestroy then drops the door handlers added above.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
            vida = Getlifes();
            monedas = GetitemsLifes();
            SaveGame();
        }
        vida = Getlifes();
        monedas = GetitemsLifes();
        index = GetIndex();
    }

    private void OnDestroy()
    {
        Level1Door.IndexNum -= Level;
        Level2Door.IndexNum -= Level;
        Level3Door.IndexNum -= Level;
    }

    /// <summary>
    /// Receives the door number, 1 to 3, when the player presses Action at a door; the value stays
    /// in memory and is not written to the record.
    /// </summary>
    void Level(byte level)
    {
        index = level;
    }

    public byte GetLevel(){
        return index;
    }

    [ContextMenu("Save")]
    void SaveGame(){
        SaveLoad.Save(current);
    }
    [ContextMenu("Load")]
    void LoadGame(){
        current = SaveLoad.Load();
    }
    #endregion
}
