// Stand-in for UnityEngine.PlayerPrefs: a key-value store, kept in memory, and in a file when the host sets a folder.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        public static void UseFolder(string folder)
        {
            values.Clear();
            file = folder == null ? null : Path.Combine(folder, "PlayerPrefs.json");
            if (file != null && File.Exists(file))
                foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)))
                    values[pair.Key] = pair.Value;
        }

        static string Get(string key, char type)
        {
            return values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(2) : null;
        }

        static void Set(string key, char type, string value)
        {
            values[key] = type + ":" + value;
            // Every change rewrites the file at once, where Unity writes to disk only on Save or
            // when the application quits.
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
        public static float GetFloat(string key, float defaultValue = 0f) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, 's') ?? defaultValue; }
        public static void SetString(string key, string value) { Set(key, 's', value); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
            Save();
        }

        public static void Save()
        {
            if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(values.ToDictionary(p => p.Key, p => p.Value)));
        }
    }
}
