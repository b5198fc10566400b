// Stand-in for the Unity engine: the save folder, PlayerPrefs, Resources and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// The environment variable PERSISTENT_DATA_PATH points it elsewhere, so runs and tests keep their saves apart.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ??
                              Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CupMode");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    /// <summary>
    /// Kept in a file in the save folder, one "key=value" a line, so a later run reads what an earlier one set.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        public static int GetInt(string key)
        {
            string value;
            return Read().TryGetValue(key, out value) ? int.Parse(value) : 0;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString();
            File.WriteAllLines(FilePath, prefs.Select(v => v.Key + "=" + v.Value));
        }

        private static Dictionary<string, string> Read()
        {
            if (!File.Exists(FilePath))
                return new Dictionary<string, string>();
            return File.ReadAllLines(FilePath).Select(v => v.Split('=')).ToDictionary(v => v[0], v => v[1]);
        }
    }

    /// <summary>
    /// Reads the game's Resources folder beside the program: a Sprite from a PNG, a TextAsset or any other asset from
    /// a JSON file. As in the engine, an asset is read once and the same object is handed out for the rest of the run.
    /// </summary>
    public static class Resources
    {
        private static readonly string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>();

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder))
                return new T[0];
            return Directory.GetFiles(folder, "*" + Extension<T>()).OrderBy(v => v, StringComparer.Ordinal)
                .Select(LoadFile<T>).ToArray();
        }

        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Root, path + Extension<T>());
            return File.Exists(file) ? LoadFile<T>(file) : null;
        }

        private static string Extension<T>()
        {
            return typeof(T) == typeof(Sprite) ? ".png" : ".json";
        }

        private static T LoadFile<T>(string file) where T : Object
        {
            Object loaded;
            if (Loaded.TryGetValue(file, out loaded))
                return (T) loaded;
            T asset;
            if (typeof(T) == typeof(Sprite))
                asset = new Sprite() as T;
            else if (typeof(T) == typeof(TextAsset))
                asset = new TextAsset { text = File.ReadAllText(file) } as T;
            else
                asset = JsonUtility.FromJson<T>(File.ReadAllText(file));
            asset.name = Path.GetFileNameWithoutExtension(file);
            Loaded[file] = asset;
            return asset;
        }
    }

    /// <summary>
    /// Follows the engine's rule of what is serialized: public fields and private fields marked [SerializeField].
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings Settings =
            new JsonSerializerSettings { ContractResolver = new SerializedFieldsResolver() };

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        private class SerializedFieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type type = objectType; type != null; type = type.BaseType)
                {
                    members.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(v => v.IsPublic || v.IsDefined(typeof(SerializeField), false)));
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }
    }
}
