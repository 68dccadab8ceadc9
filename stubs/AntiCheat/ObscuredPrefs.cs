// Stand-in for the Anti-Cheat Toolkit's ObscuredPrefs: a small working replacement, written from
// its callers, that keeps values through UnityEngine.PlayerPrefs (a long as its decimal text).
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Saved player values.
    /// </summary>
    public static class ObscuredPrefs
    {
        /// <summary>
        /// The saved int, or defaultValue if none.
        /// </summary>
        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        /// <summary>
        /// Saves an int.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        /// <summary>
        /// The saved long, or defaultValue if none.
        /// </summary>
        public static long GetLong(string key, long defaultValue)
        {
            return PlayerPrefs.HasKey(key) ? long.Parse(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture) : defaultValue;
        }

        /// <summary>
        /// Saves a long.
        /// </summary>
        public static void SetLong(string key, long value)
        {
            PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The saved string, or defaultValue (which may be null) if none.
        /// </summary>
        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : defaultValue;
        }

        /// <summary>
        /// Saves a string.
        /// </summary>
        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        /// <summary>
        /// Writes the saved values to disk.
        /// </summary>
        public static void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
