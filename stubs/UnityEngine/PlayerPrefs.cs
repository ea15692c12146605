// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in memory and written by Save() as a
// JSON file at the path given to PlayerPrefs.Load.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // A key holds one value: an int, a float or a string.
        private static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        private static string s_Path;

        // Stand-in extra: clears the values, then reads the file at `path` if it exists; Save() writes there.
        public static void Load(string path)
        {
            s_Values.Clear();
            s_Path = path;
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    JsonElement root = doc.RootElement;
                    ReadSection(root, "ints", JsonValueKind.Number, e => e.GetInt32());
                    ReadSection(root, "strings", JsonValueKind.String, e => e.GetString());
                }
            }
            catch (Exception e)
            {
                s_Values.Clear();
                Debug.LogError("PlayerPrefs: cannot read " + path + ": " + e.Message);
            }
        }

        private static void ReadSection(JsonElement root, string section, JsonValueKind kind, Func<JsonElement, object> read)
        {
            JsonElement values;
            if (root.ValueKind != JsonValueKind.Object || !root.TryGetProperty(section, out values)
                || values.ValueKind != JsonValueKind.Object) return;
            foreach (JsonProperty p in values.EnumerateObject())
            {
                if (p.Value.ValueKind == kind) s_Values[p.Name] = read(p.Value);
            }
        }

        public static void Save()
        {
            // Until Load has been called with a non-empty path, Save writes nothing and the values
            // last only for this run, whereas Unity's Save writes them to the platform's own
            // storage.
            if (string.IsNullOrEmpty(s_Path)) return;
            List<string> keys = new List<string>(s_Values.Keys);
            keys.Sort(StringComparer.Ordinal);
            string temp = s_Path + ".tmp";
            using (FileStream stream = File.Create(temp))
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                writer.WriteStartObject();
                writer.WriteStartObject("ints");
                foreach (string key in keys)
                {
                    if (s_Values[key] is int) writer.WriteNumber(key, (int)s_Values[key]);
                }
                writer.WriteEndObject();
                writer.WriteStartObject("strings");
                foreach (string key in keys)
                {
                    string s = s_Values[key] as string;
                    if (s != null) writer.WriteString(key, s);
                }
                writer.WriteEndObject();
                writer.WriteEndObject();
            }
            File.Move(temp, s_Path, true);
        }

        public static bool HasKey(string key)
        {
            return s_Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            s_Values.Clear();
        }

        public static void SetInt(string key, int value)
        {
            s_Values[key] = value;
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return s_Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static void SetString(string key, string value)
        {
            s_Values[key] = value ?? string.Empty;
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return s_Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }
    }
}
