// Stand-in of the Unity engine: PlayerPrefs, kept in prefs.json in EngineHost.PrefsFolder.
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "prefs.json";
        // Each value is an int, a float or a string; the file keeps one section per type.
        private static Dictionary<string, object> s_Values;
        private static string s_LoadedFrom;

        /// <summary>Re-reads the file of the current EngineHost.PrefsFolder (EngineHost.Reset calls it).</summary>
        public static void Reload()
        {
            s_LoadedFrom = EngineHost.PrefsFolder;
            s_Values = new Dictionary<string, object>();
            string path = Path.Combine(s_LoadedFrom, FileName);
            if (!File.Exists(path))
                return;
            JsonObject root = JsonNode.Parse(File.ReadAllText(path)) as JsonObject;
            if (root == null)
                return;
            foreach (var pair in Section(root, "int"))
                s_Values[pair.Key] = pair.Value.GetValue<int>();
            foreach (var pair in Section(root, "float"))
                s_Values[pair.Key] = pair.Value.GetValue<float>();
            foreach (var pair in Section(root, "string"))
                s_Values[pair.Key] = pair.Value.GetValue<string>();
        }

        private static JsonObject Section(JsonObject root, string name)
        {
            return root[name] as JsonObject ?? new JsonObject();
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null || s_LoadedFrom != EngineHost.PrefsFolder)
                    Reload();
                return s_Values;
            }
        }

        public static void Save()
        {
            var root = new JsonObject { ["int"] = new JsonObject(), ["float"] = new JsonObject(), ["string"] = new JsonObject() };
            foreach (var pair in Values)
            {
                if (pair.Value is int)
                    root["int"][pair.Key] = (int)pair.Value;
                else if (pair.Value is float)
                    root["float"][pair.Key] = (float)pair.Value;
                else
                    root["string"][pair.Key] = (string)pair.Value;
            }
            Directory.CreateDirectory(s_LoadedFrom);
            File.WriteAllText(Path.Combine(s_LoadedFrom, FileName), root.ToJsonString(new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // Each set writes the whole file straight away, unlike Unity, which keeps changes in
            // memory and writes them only on Save or when the application quits. DeleteKey and
            // DeleteAll also save at once in this stub.
            Save();
        }

        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Get(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? string.Empty);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, defaultValue);
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
                Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
