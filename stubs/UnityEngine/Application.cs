// Stand-in for the Unity engine's Application: version, data folder (PERSISTENT_DATA_PATH), low-memory and log callbacks, scene loading.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string version = "1.0.0";
        public static Action lowMemory;
        public static Action<string, string, LogType> logMessageReceived;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "persistent" : path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The scene is loaded at the start of the next frame.</summary>
        public static AsyncOperation LoadLevelAsync(string sceneName)
        {
            Engine.loadingScene = sceneName;
            Engine.loadingOperation = new AsyncOperation();
            return Engine.loadingOperation;
        }
    }
}
