// Stand-in for the Unity engine's UnityEngine.Object: names, Instantiate, DontDestroyOnLoad and FindObjectOfType.
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name = "";

        public static implicit operator bool(Object target)
        {
            return target != null && !(target is GameObject gameObject && gameObject.destroyed);
        }

        /// <summary>
        /// Copies a GameObject (a prefab or a scene object) into the scene, with its components'
        /// field values.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(source.name + "(Clone)");
            foreach (Component component in source.components)
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.Attach(clone);
            }
            return copy as T;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Scene().SelectMany(gameObject => gameObject.components).OfType<T>().FirstOrDefault();
        }
    }
}
