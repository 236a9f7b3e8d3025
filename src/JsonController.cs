/*
 * Saves and loads one Game record as JSON in a fixed file. The folder is worked out from the
 * persistent data path once, created if needed, and cached in ruta for later calls.
 */
using System.IO;
using UnityEngine;

[System.Serializable]
public class Game
{
    public byte index;
    public byte[] CoinsLevel;
    public string[] TimeLevel;
    public bool[] DragonKeys;
    public byte itemsLifes;
    /// <summary>
    /// A newly constructed Game starts with 3 lifes.
    /// </summary>
    public byte lifes = 3;

}

public static class SaveLoad 
{
    private static string ruta;

    private static string Ruta()
    {
        int count = 0;
        int home = 0;
        string separador = "/";
        string rutaPersistente=Application.persistentDataPath;
        // Finds the third slash, searching each time from just past the previous one. For
        // "/a/b/c/d" the slashes sit at 0, 2 and 4, home ends at 5, and the kept prefix is
        // "/a/b/".
        while (count <= 2)
        {
            home = rutaPersistente.IndexOf(separador, home);
            count += 1;
            home += 1;
        }
        ruta= rutaPersistente.Substring(0,home) + "Documents/My Games/Dragons Ruin";
        Directory.CreateDirectory(ruta);
        return ruta;
    }

    public static void Save(Game gameToSave)
    {
        if (ruta==null)
        {
            ruta = Ruta();
        }
        File.WriteAllText(ruta + "/savedGames.dr", JsonUtility.ToJson(gameToSave));
    }

    public static Game Load()
    {
        Game loadedGame=null;
        if (ruta == null)
        {
            ruta = Ruta();
        }
        if (File.Exists(ruta + "/savedGames.dr"))
        {
            string json = File.ReadAllText(ruta + "/savedGames.dr");
            // JSON that FromJson rejects with ArgumentException gives null, the same result as a
            // missing file, so callers must handle null.
            try
            {
                loadedGame = JsonUtility.FromJson<Game>(json);
            }
            catch (System.ArgumentException)
            {
                loadedGame = null;
            }
        }
        return loadedGame;
    }
}
