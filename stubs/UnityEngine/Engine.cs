// The host's side of the Unity engine stand-in: the scene's objects, the scene builders, the frame loop and the player's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The builder of each scene, by name; a scene without one loads empty.</summary>
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static string loadingScene;
        internal static AsyncOperation loadingOperation;
        static List<(MonoBehaviour owner, IEnumerator routine, int frame, float until, AsyncOperation operation)> routines = new List<(MonoBehaviour, IEnumerator, int, float, AsyncOperation)>();
        static int frameCount;

        internal static List<GameObject> Scene()
        {
            return objects.Where(gameObject => gameObject.activeSelf).ToList();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Scene().SelectMany(gameObject => gameObject.components).OfType<MonoBehaviour>().ToList();
        }

        /// <summary>Calls a lifecycle method by name, private ones too, as Unity does.</summary>
        internal static void Call(Component target, string method, params object[] arguments)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, arguments);
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                object wait = routine.Current;
                routines.Add((owner, routine, frameCount, wait is WaitForSeconds seconds ? Time.time + seconds.seconds : 0f, wait as AsyncOperation));
            }
        }

        /// <summary>A GameObject kept out of the scene, for Instantiate.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        public static void Frame()
        {
            if (loadingScene != null)
            {
                LoadScene();
            }
            frameCount++;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours().Where(behaviour => !behaviour.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(behaviour => behaviour.started))
            {
                Call(behaviour, "Update");
            }
            foreach (var routine in routines.ToList())
            {
                if (routine.owner.gameObject.destroyed)
                {
                    routines.Remove(routine);
                }
                else if (routine.frame < frameCount && Time.time >= routine.until && (routine.operation == null || routine.operation.isDone))
                {
                    routines.Remove(routine);
                    Step(routine.owner, routine.routine);
                }
            }
            GUI.frame = new List<(string, string, Texture2D, Rect)>();
            GUI.used = false;
            foreach (MonoBehaviour behaviour in Behaviours().Where(behaviour => behaviour.started))
            {
                // OnGUI runs once per frame here, unlike Unity, which calls it several times a
                // frame: for layout, for repaint and for each input event.
                Call(behaviour, "OnGUI");
            }
            Input.down = false;
            Input.up = false;
            Input.inputString = "";
        }

        static void LoadScene()
        {
            foreach (GameObject gameObject in objects.Where(gameObject => !gameObject.kept).ToList())
            {
                foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>())
                {
                    // Unloaded behaviours only get OnDisable here, whereas Unity also calls
                    // OnDestroy on each of them.
                    Call(behaviour, "OnDisable");
                }
                gameObject.destroyed = true;
                objects.Remove(gameObject);
            }
            if (scenes.TryGetValue(loadingScene, out Action build))
            {
                build();
            }
            loadingOperation.isDone = true;
            loadingScene = null;
        }

        /// <summary>The left button goes down at x,y (GUI coordinates, origin top-left) in the next frame.</summary>
        public static void Press(float x, float y)
        {
            Input.mousePosition = new Vector3(x, Screen.height - y, 0f);
            Input.down = true;
        }

        public static void Release()
        {
            Input.up = true;
        }

        public static void Type(string text)
        {
            Input.inputString = text;
        }

        public static void Pause()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                // Only the pause with true is sent here; Unity calls OnApplicationPause again with
                // false when the application resumes.
                Call(behaviour, "OnApplicationPause", true);
            }
        }

        /// <summary>A new process, as far as the engine goes: no objects, time 0, highest quality, signed out.</summary>
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            loadingScene = null;
            frameCount = 0;
            Time.time = 0f;
            QualitySettings.level = 5;
            Social.localUser.SignOut();
            Application.lowMemory = null;
            Application.logMessageReceived = null;
        }
    }
}
