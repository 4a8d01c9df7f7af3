// Stand-in for Unity's PlayerPrefs, written for this project so the game's scripts run without
// the engine. It is not Unity's code. Values live in a JSON file (ints as numbers, strings as
// strings) at FilePath, written on Save.
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static string filePath;
        private static Dictionary<string, object> values;

        // Default: the PLAYERPREFS_PATH environment variable, else playerprefs.json in the current
        // directory. Setting it reloads the values from that file (none if it does not exist).
        public static string FilePath
        {
            get
            {
                Ensure();
                return filePath;
            }
            set
            {
                filePath = string.IsNullOrEmpty(value) ? DefaultPath() : value;
                Load();
            }
        }

        public static bool HasKey(string key)
        {
            Ensure();
            return values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            Ensure();
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Ensure();
            values[key] = value;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            Ensure();
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Ensure();
            values[key] = value ?? "";
        }

        public static void DeleteKey(string key)
        {
            Ensure();
            values.Remove(key);
        }

        /// <summary>
        /// Only this method writes the file. Unity also writes the preferences when the application
        /// quits, but here any value set since the last Save is lost when the process ends.
        /// </summary>
        public static void Save()
        {
            Ensure();
            using (FileStream stream = File.Create(filePath))
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                writer.WriteStartObject();
                foreach (KeyValuePair<string, object> pair in values)
                {
                    if (pair.Value is int i)
                    {
                        writer.WriteNumber(pair.Key, i);
                    }
                    else
                    {
                        writer.WriteString(pair.Key, (string)pair.Value);
                    }
                }
                writer.WriteEndObject();
            }
        }

        private static string DefaultPath()
        {
            string env = System.Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
            if (!string.IsNullOrEmpty(env))
            {
                return env;
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.json");
        }

        private static void Ensure()
        {
            if (values == null)
            {
                if (filePath == null)
                {
                    filePath = DefaultPath();
                }
                Load();
            }
        }

        private static void Load()
        {
            values = new Dictionary<string, object>();
            if (!File.Exists(filePath))
            {
                return;
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(filePath)))
            {
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    if (p.Value.ValueKind == JsonValueKind.Number)
                    {
                        values[p.Name] = p.Value.GetInt32();
                    }
                    else
                    {
                        values[p.Name] = p.Value.GetString();
                    }
                }
            }
        }
    }
}
