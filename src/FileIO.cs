/*
 * Serializes each object with Newtonsoft to JSON and writes it into
 * Application.persistentDataPath. Every Save passes the same JSON string on to
 * PlayGamesManager.SaveToCloud, which writes it only while signed in. Loading a missing settings
 * or stash file gives null rather than an error, and hero saves are found by scanning for .hgp
 * files.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Local save files under Application.persistentDataPath, as JSON: the settings, the stash and one
/// <player_name>.hgp per hero. While signed in to Play Games each save also goes to the cloud.
/// </summary>
public class FileIO
{
    public const string settingsFile = "gameSettings.json";
    public const string stashFile = "stash.json";

    public static void SaveGameSettings(GameSettings data)
    {
        Save(settingsFile, data);
    }

    public static GameSettings LoadGameSettings()
    {
        return Load<GameSettings>(settingsFile);
    }

    public static void SaveStash(StoryData data)
    {
        Save(stashFile, data);
    }

    public static StoryData LoadStash()
    {
        return Load<StoryData>(stashFile);
    }

    public static void SaveArcadeGame(ArcadeData data)
    {
        // The file name comes straight from player_name, so a hero named X is saved to X.hgp. Two
        // heroes with the same name share one file, and the later save replaces the earlier one.
        Save(data.player_name + ".hgp", data);
    }

    public static List<ArcadeData> LoadAllArcadeGames()
    {
        // Reads every local .hgp in the order Directory.GetFiles returns them, which is why
        // ArcadeData.CompareScore exists for sorting. Cloud saves are not read here.
        return Directory.GetFiles(Application.persistentDataPath, "*.hgp").Select(path => JsonConvert.DeserializeObject<ArcadeData>(File.ReadAllText(path))).ToList();
    }

    public static void DeleteFileData(string fileName, bool deleteCloudCopy)
    {
        // File.Delete raises no error when the file is missing, so deleting a hero twice is
        // harmless.
        File.Delete(Path.Combine(Application.persistentDataPath, fileName));
        if (deleteCloudCopy)
        {
            PlayGamesManager.DeleteFromCloud(fileName);
        }
    }

    public static void DeletePinUp(string playerName)
    {
        File.Delete(Path.Combine(Application.persistentDataPath, playerName + "_pinup.png"));
    }

    public static Texture2D LoadTextureFromPNG(string path)
    {
        if (!File.Exists(path))
        {
            return null;
        }
        // The 2x2 size is only a start; LoadImage resizes the texture to the PNG's own dimensions.
        Texture2D texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
        texture.LoadImage(File.ReadAllBytes(path));
        return texture;
    }

    static void Save(string fileName, object data)
    {
        string json = JsonConvert.SerializeObject(data);
        File.WriteAllText(Path.Combine(Application.persistentDataPath, fileName), json);
        // The local file is written first, then the cloud receives the identical JSON text.
        PlayGamesManager.SaveToCloud(fileName, json);
    }

    static T Load<T>(string fileName)
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        // On a first run nothing exists yet, so these classes come back null and callers must
        // handle that.
        return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : default(T);
    }
}
