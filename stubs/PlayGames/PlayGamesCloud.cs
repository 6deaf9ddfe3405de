// Stand-in for the Play Games saved-games service: a folder (PLAYGAMES_CLOUD, default cloud/ in the working folder) holds the saved games.
using System;
using System.IO;
using System.Linq;

public static class PlayGamesCloud
{
    static string Folder()
    {
        string path = Environment.GetEnvironmentVariable("PLAYGAMES_CLOUD");
        path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "cloud" : path);
        Directory.CreateDirectory(path);
        return path;
    }

    public static string Read(string name)
    {
        string path = Path.Combine(Folder(), name);
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }

    public static void Write(string name, string data)
    {
        File.WriteAllText(Path.Combine(Folder(), name), data);
    }

    public static string[] List()
    {
        return Directory.GetFiles(Folder()).Select(Path.GetFileName).ToArray();
    }

    public static void Delete(string name)
    {
        File.Delete(Path.Combine(Folder(), name));
    }
}
