// Stand-in of the Unity engine: Resources.Load and the asset types. A TextAsset is read from the
// Resources folder next to the program; a prefab is what the host registered under that path;
// any other asset is a blank placeholder named after its path (missing art is a blank placeholder).
#region __ USINGS __
using System;
using System.Collections.Generic;
using System.IO;
#endregion // USINGS

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".json", ".txt", ".csv", ".bytes" };
        private static readonly Dictionary<string, Object> s_prefabs = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Object> s_placeholders = new Dictionary<string, Object>();

        /// <summary>Host API: Resources.Load(path) returns this prefab.</summary>
        public static void RegisterPrefab(string path, Object prefab)
        {
            s_prefabs[path] = prefab;
        }

        public static Object Load(string path)
        {
            return LoadAs(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)LoadAs(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return LoadAs(path, systemTypeInstance);
        }

        private static Object LoadAs(string path, Type type)
        {
            if (s_prefabs.TryGetValue(path, out Object prefab))
            {
                if (type.IsInstanceOfType(prefab))
                {
                    return prefab;
                }
                if (prefab is GameObject go && typeof(Component).IsAssignableFrom(type))
                {
                    return go.GetComponent(type);
                }
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                TextAsset text = LoadText(path);
                if (!(text is null) || type == typeof(TextAsset))
                {
                    return text;
                }
            }
            // Unity's Resources.Load returns null for a path with no asset, but here such a load
            // gets a placeholder instead, kept per type and path so that repeated loads return the
            // same object.
            string key = type.FullName + ":" + path;
            if (!s_placeholders.TryGetValue(key, out Object placeholder))
            {
                placeholder = CreatePlaceholder(path, type);
                s_placeholders[key] = placeholder;
            }
            return placeholder;
        }

        private static TextAsset LoadText(string path)
        {
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            foreach (string ext in TextExtensions)
            {
                if (File.Exists(basePath + ext))
                {
                    TextAsset asset = new TextAsset();
                    asset.name = Path.GetFileName(path);
                    asset.text = File.ReadAllText(basePath + ext);
                    return asset;
                }
            }
            return null;
        }

        private static Object CreatePlaceholder(string path, Type type)
        {
            if (type == typeof(GameObject))
            {
                return GameObject.CreatePrefab(path);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return GameObject.CreatePrefab(path).AddComponent(type);
            }
            Object obj = (Object)Activator.CreateInstance(type, true);
            obj.name = path;
            return obj;
        }
    }
}
