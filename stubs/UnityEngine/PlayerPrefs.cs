// Stand-in for the Unity engine's PlayerPrefs: a small working replacement that keeps the values in
// one JSON file (its path set by EngineHost.Reset), written on every change, so a later run goes on.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Saved player values by key.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values = new Dictionary<string, object>();
        private static string _path;

        /// <summary>
        /// Whether a value is saved under key.
        /// </summary>
        public static bool HasKey(string key)
        {
            return _values.ContainsKey(key);
        }

        /// <summary>
        /// The int saved under key, or defaultValue.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0)
        {
            return _values.TryGetValue(key, out var value) && value is int number ? number : defaultValue;
        }

        /// <summary>
        /// The string saved under key, or defaultValue.
        /// </summary>
        public static string GetString(string key, string defaultValue = "")
        {
            return _values.TryGetValue(key, out var value) && value is string text ? text : defaultValue;
        }

        /// <summary>
        /// Saves an int.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            _values[key] = value;
            Save();
        }

        /// <summary>
        /// Saves a string.
        /// </summary>
        public static void SetString(string key, string value)
        {
            _values[key] = value;
            Save();
        }

        /// <summary>
        /// Writes the values to the file.
        /// </summary>
        public static void Save()
        {
            if (_path != null)
            {
                File.WriteAllText(_path, JsonConvert.SerializeObject(_values, Formatting.Indented));
            }
        }

        internal static void Open(string path)
        {
            _path = path;
            _values = new Dictionary<string, object>();
            if (path == null || !File.Exists(path))
            {
                return;
            }
            foreach (var pair in JObject.Parse(File.ReadAllText(path)))
            {
                _values[pair.Key] = pair.Value.Type == JTokenType.Integer ? (int)pair.Value : (string)pair.Value;
            }
        }
    }
}
