// Stand-in of the Unity engine: PlayerPrefs, kept in Application.persistentDataPath + "/PlayerPrefs.json"
// as {"ints":{..},"strings":{..}}, written on every change.
#region __ USINGS __
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
#endregion // USINGS

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> s_values;
        private static string s_path;

        #region Get / Set
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Write();
        }

        /// <summary>
        /// Save only rewrites the file, which every Set and DeleteAll has already done, so calling
        /// it changes nothing on disk here; in Unity, Save is what writes modified preferences to
        /// disk, which otherwise happens only when the application quits.
        /// </summary>
        public static void Save()
        {
            Write();
        }
        #endregion

        #region File
        private static void Set(string key, object value)
        {
            Values[key] = value;
            Write();
        }

        /// <summary>The values, (re)loaded when the data folder changed or after Player.Reset().</summary>
        private static Dictionary<string, object> Values
        {
            get
            {
                string path = Application.persistentDataPath + "/PlayerPrefs.json";
                if (s_values == null || path != s_path)
                {
                    s_path = path;
                    s_values = Load(path);
                }
                return s_values;
            }
        }

        internal static void DropCache()
        {
            s_values = null;
            s_path = null;
        }

        private static Dictionary<string, object> Load(string path)
        {
            var values = new Dictionary<string, object>();
            if (!File.Exists(path))
            {
                return values;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    JsonElement root = doc.RootElement;
                    if (root.TryGetProperty("ints", out JsonElement ints))
                    {
                        foreach (JsonProperty p in ints.EnumerateObject())
                        {
                            values[p.Name] = p.Value.GetInt32();
                        }
                    }
                    if (root.TryGetProperty("strings", out JsonElement strings))
                    {
                        foreach (JsonProperty p in strings.EnumerateObject())
                        {
                            values[p.Name] = p.Value.GetString();
                        }
                    }
                }
            }
            catch (JsonException e)
            {
                Debug.LogWarning("PlayerPrefs: unreadable " + path + ": " + e.Message);
            }
            return values;
        }

        private static void Write()
        {
            var ints = new SortedDictionary<string, int>();
            var strings = new SortedDictionary<string, string>();
            foreach (var pair in Values)
            {
                if (pair.Value is int i)
                {
                    ints[pair.Key] = i;
                }
                else
                {
                    strings[pair.Key] = (string)pair.Value;
                }
            }
            var all = new Dictionary<string, object> { { "ints", ints }, { "strings", strings } };
            File.WriteAllText(s_path, JsonSerializer.Serialize(all, new JsonSerializerOptions { WriteIndented = true }));
        }
        #endregion
    }
}
