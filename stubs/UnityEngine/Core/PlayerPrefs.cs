// Stands in for the Unity engine's UnityEngine.PlayerPrefs: key-value settings kept in a file in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        // One line a key: type letter (i, f, s), the key and the value, escaped.
        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return values;
                foreach (var line in File.ReadAllLines(FilePath))
                {
                    var parts = line.Split(' ');
                    if (parts.Length != 3) continue;
                    var key = Uri.UnescapeDataString(parts[1]);
                    var value = Uri.UnescapeDataString(parts[2]);
                    switch (parts[0])
                    {
                        case "i": values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
                        case "f": values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
                        default: values[key] = value; break;
                    }
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Each set writes the whole file at once, and DeleteKey does the same when it removes
            // a key, whereas Unity keeps changes in memory and writes them on Save or when the
            // application quits.
            Save();
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }


        public static void Save()
        {
            var lines = new List<string>();
            foreach (var pair in Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                var text = pair.Value is IFormattable f ? f.ToString(pair.Value is float ? "R" : null, CultureInfo.InvariantCulture) : (string)pair.Value;
                lines.Add(type + " " + Uri.EscapeDataString(pair.Key) + " " + Uri.EscapeDataString(text));
            }
            File.WriteAllLines(FilePath, lines);
        }

        // Forget the cached values, so that the next use reads the file again (after Engine.Reset).
        internal static void Reset() => values = null;
    }
}
