using System.Collections;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The GPG object's component: signs in to Play Games, reads the cloud saves into startManager
/// and, while signed in, keeps a cloud copy of every save that FileIO writes.
/// </summary>
public class PlayGamesManager : MonoBehaviour
{
    void Start()
    {
        SignIn();
    }

    /// <summary>
    /// Signed in, the cloud data is read and the load flags are set; otherwise the flags are set
    /// with no cloud data. Either way startManager's LoadData goes on.
    /// </summary>
    public void SignIn()
    {
        startManager menu = InstanceFinder.Find<startManager>();
        Social.localUser.Authenticate(success =>
        {
            if (success)
            {
                menu.gpgSignedIn = true;
                menu.gpgLocalUserName = Social.localUser.userName;
                StartCoroutine(LoadCloudData(menu));
            }
            else
            {
                menu.loadDataSettingsCompleted = true;
                menu.loadDataStashCompleted = true;
            }
        });
    }

    /// <summary>
    /// The heroes are counted before the flags are set and arrive one a frame, so LoadData waits
    /// until the last one is in.
    /// </summary>
    IEnumerator LoadCloudData(startManager menu)
    {
        menu.cloudSettings = LoadFromCloud<GameSettings>(FileIO.settingsFile);
        menu.cloudStashData = LoadFromCloud<StoryData>(FileIO.stashFile);
        string[] heroFiles = PlayGamesCloud.List().Where(fileName => fileName.EndsWith(".hgp")).ToArray();
        menu.cloudPlayerDataCount += heroFiles.Length;
        menu.loadDataSettingsCompleted = true;
        menu.loadDataStashCompleted = true;
        foreach (string heroFile in heroFiles)
        {
            yield return null;
            menu.cloudPlayerData.Add(LoadFromCloud<ArcadeData>(heroFile));
            menu.cloudPlayerDataCount--;
        }
    }

    public void SignOut()
    {
        Social.localUser.SignOut();
        InstanceFinder.Find<startManager>().gpgSignedIn = false;
    }

    public static void SaveToCloud(string fileName, string data)
    {
        if (Social.localUser.authenticated)
        {
            PlayGamesCloud.Write(fileName, data);
        }
    }

    public static void DeleteFromCloud(string fileName)
    {
        if (Social.localUser.authenticated)
        {
            PlayGamesCloud.Delete(fileName);
        }
    }

    static T LoadFromCloud<T>(string fileName)
    {
        string data = PlayGamesCloud.Read(fileName);
        return data == null ? default(T) : JsonConvert.DeserializeObject<T>(data);
    }
}
