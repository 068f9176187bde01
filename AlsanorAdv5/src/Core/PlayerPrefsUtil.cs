using UnityEngine;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// PlayerPrefs with booleans, kept as the int 1 or 0 like the other flags the game stores.
    /// </summary>
    public static class PlayerPrefsUtil
    {
        public static bool GetBool(string key, bool defaultValue = false)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        /// <summary>
        /// Writes every changed value to the device now rather than when the app quits.
        /// </summary>
        public static void SavePrefs()
        {
            PlayerPrefs.Save();
        }
    }
}
