// Stand-in for the Unity engine's PlayerPrefs, kept in PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints = new Dictionary<string, int>();
        }

        private static Store _store;
        private static string _loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Store Current
        {
            get
            {
                var path = FilePath;
                if (_store == null || _loadedFrom != path)
                {
                    _loadedFrom = path;
                    _store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
                }
                return _store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Current.Ints.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Current.Ints[key] = value;
            // This stub writes the file on every set, while Unity writes to disk only on Save or
            // on quitting.
            Save();
        }

        public static void Save()
        {
            var store = Current;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(store, Formatting.Indented));
        }
    }
}
