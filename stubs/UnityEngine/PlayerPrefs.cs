// Plain stand-in for the Unity engine: PlayerPrefs, kept in <GAME_DATA_DIR>/PlayerPrefs.json (written on every change).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }

    public class PlayerPrefs
    {
        private static readonly object gate = new object();
        private static Dictionary<string, object> values;

        private static string FilePath { get { return Path.Combine(Application.DataDirectory, "PlayerPrefs.json"); } }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null) Load();
                return values;
            }
        }

        internal static void Reload() { lock (gate) values = null; }

        private static void Load()
        {
            values = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path)) return;
            try
            {
                JObject root = JObject.Parse(File.ReadAllText(path));
                foreach (var p in root.Properties())
                {
                    JToken v = p.Value;
                    if (v.Type == JTokenType.Integer) values[p.Name] = (int)(long)v;
                    else if (v.Type == JTokenType.Float) values[p.Name] = (float)(double)v;
                    else if (v.Type == JTokenType.String) values[p.Name] = (string)v;
                    else if (v.Type == JTokenType.Object)
                    {
                        string t = (string)v["type"];
                        JToken x = v["value"];
                        if (t == "int") values[p.Name] = (int)x;
                        else if (t == "float") values[p.Name] = (float)x;
                        else values[p.Name] = (string)x;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs: cannot read " + path + ": " + e.Message);
            }
        }

        private static void Write()
        {
            JObject root = new JObject();
            foreach (var kv in values)
            {
                string t = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
                root[kv.Key] = new JObject { ["type"] = t, ["value"] = JToken.FromObject(kv.Value) };
            }
            string path = FilePath;
            string tmp = path + ".tmp";
            File.WriteAllText(tmp, root.ToString(Formatting.Indented));
            File.Copy(tmp, path, true);
            File.Delete(tmp);
        }

        private static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException("key");
            lock (gate)
            {
                Values[key] = value;
                Write();
            }
        }

        private static T Get<T>(string key, T defaultValue)
        {
            if (key == null) return defaultValue;
            lock (gate)
            {
                object v;
                if (Values.TryGetValue(key, out v) && v is T t) return t;
                return defaultValue;
            }
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }

        public static bool HasKey(string key)
        {
            if (key == null) return false;
            lock (gate) return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (key == null) return;
            lock (gate)
            {
                if (Values.Remove(key)) Write();
            }
        }

        public static void DeleteAll()
        {
            lock (gate)
            {
                Values.Clear();
                Write();
            }
        }

        public static void Save()
        {
            lock (gate)
            {
                // Every Set and Delete already writes the file, so this only rewrites it, and it
                // does nothing before the first access; in Unity, changes may reach disk only on
                // Save or on quit.
                if (values != null) Write();
            }
        }
    }
}
