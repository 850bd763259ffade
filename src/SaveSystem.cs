using System.IO;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// Writes the game's data to one file in the persistent data folder and reads it back.
/// </summary>
public static class SaveSystem
{
    private static string path
    {
        get { return Path.Combine(Application.persistentDataPath, "game.save"); }
    }

    public static void SaveData(GameStatus status)
    {
        using (FileStream stream = new FileStream(path, FileMode.Create))
        {
            new DataContractSerializer(typeof(GameData)).WriteObject(stream, new GameData(status));
        }
    }

    /// <summary>
    /// Returns null when there is no save file yet.
    /// </summary>
    public static GameData LoadData(GameStatus status)
    {
        if (!File.Exists(path))
        {
            return null;
        }
        using (FileStream stream = new FileStream(path, FileMode.Open))
        {
            return (GameData)new DataContractSerializer(typeof(GameData)).ReadObject(stream);
        }
    }
}
