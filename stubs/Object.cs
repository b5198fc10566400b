// Stand-in for the Unity engine: the object model that the cup's scripts use (not the engine itself).
using System;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// The stand-in has no scene to remove the object from, so a destroyed GameObject is only deactivated.
        /// </summary>
        public static void DestroyObject(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
                gameObject.SetActive(false);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class MonoBehaviour : Component
    {
    }

    public class ScriptableObject : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Aliased by the cup's scripts; none of its members is called.
    /// </summary>
    public static class Random
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
