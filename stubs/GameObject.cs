// Stand-in for the Unity engine: a scene object that holds components.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject : Object
    {
        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
        }

        public bool activeSelf { get; private set; }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// As in the engine, the new component's Awake runs before this returns.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            Component component = (Component) Activator.CreateInstance(componentType);
            component.name = name;
            component.gameObject = this;
            MethodInfo awake = componentType.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (awake != null)
                awake.Invoke(component, null);
            return component;
        }
    }
}
