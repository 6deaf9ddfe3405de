// Stand-in for the Unity engine's GameObject: its components, its active state and Find.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        public List<Component> components = new List<Component>();
        public Transform transform = new Transform();
        public bool activeSelf = true;
        internal bool kept;
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            components.Add(component);
            // A prefab is kept out of the scene, so its components are not enabled.
            if (Engine.objects.Contains(this))
            {
                Engine.Call(component, "OnEnable");
            }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public static GameObject Find(string name)
        {
            return Engine.Scene().FirstOrDefault(gameObject => gameObject.name == name);
        }
    }
}
