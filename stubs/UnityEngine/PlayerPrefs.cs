// Stand-in for UnityEngine's PlayerPrefs: kept in memory, read from and written to a JSON file in Engine.DataFolder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string FilePath { get { return Path.Combine(Engine.DataFolder, "playerprefs.json"); } }

        static Store S
        {
            // The file is read once, on first use, and changes stay in memory until Save writes
            // the whole store back, rather than going to Unity's platform storage.
            get { return store ?? (store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store()); }
        }

        static T Get<T>(Dictionary<string, T> d, string key, T defaultValue) { return d.TryGetValue(key, out T v) ? v : defaultValue; }

        // A key holds one value of one type, as in Unity.
        static void Set<T>(Dictionary<string, T> d, string key, T value)
        {
            S.ints.Remove(key);
            S.floats.Remove(key);
            S.strings.Remove(key);
            d[key] = value;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(S.ints, key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(S.floats, key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(S.strings, key, defaultValue); }
        public static void SetInt(string key, int value) { Set(S.ints, key, value); }
        public static void SetFloat(string key, float value) { Set(S.floats, key, value); }
        public static void SetString(string key, string value) { Set(S.strings, key, value); }
        public static bool HasKey(string key) { return S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key); }
        public static void DeleteAll() { store = new Store(); }

        public static void Save()
        {
            Directory.CreateDirectory(Engine.DataFolder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(S));
        }

        internal static void Forget() { store = null; }
    }
}
