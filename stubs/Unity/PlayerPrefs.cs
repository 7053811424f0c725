// Stand-in for the Unity engine: PlayerPrefs, kept in playerprefs.json under Application.persistentDataPath and written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        static Store store;
        static string storePath;

        static string FilePath
        {
            // Unity keeps prefs in a platform store, the registry on Windows for example, rather
            // than in a JSON file under persistentDataPath.
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        // Loaded on first use, and again when GAME_DATA_DIR names another folder.
        static Store Prefs
        {
            get
            {
                string path = FilePath;
                if (store == null || storePath != path)
                {
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options) : new Store();
                    storePath = path;
                }
                return store;
            }
        }

        static void Write()
        {
            // Unity keeps changes in memory and writes them to disk only on PlayerPrefs.Save or
            // when the application quits.
            File.WriteAllText(storePath, JsonSerializer.Serialize(store, options));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Prefs.floats.TryGetValue(key, out float v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Prefs.strings.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            store.ints[key] = value;
            Write();
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            store.floats[key] = value;
            Write();
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            store.strings[key] = value;
            Write();
        }

        public static void DeleteKey(string key)
        {
            Remove(key);
            Write();
        }

        // One key holds one value, whatever its type.
        static void Remove(string key)
        {
            Prefs.ints.Remove(key);
            store.floats.Remove(key);
            store.strings.Remove(key);
        }
    }
}
