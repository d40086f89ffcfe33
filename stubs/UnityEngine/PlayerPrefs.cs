// Stand-in for Unity's PlayerPrefs: kept in the file PlayerPrefs.txt in Application.persistentDataPath,
// one "type key value" line each, written by Save() and at quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _prefs;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, object> Prefs
        {
            get
            {
                if (_prefs == null)
                {
                    _prefs = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (var fields in File.ReadAllLines(FilePath).Select(line => line.Split(' ')))
                        {
                            var value = Uri.UnescapeDataString(fields[2]);
                            _prefs[Uri.UnescapeDataString(fields[1])] = fields[0] == "int" ? int.Parse(value, CultureInfo.InvariantCulture)
                                : fields[0] == "float" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
                        }
                    }
                }
                return _prefs;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Prefs.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object value;
            return Prefs.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }

        public static string GetString(string key)
        {
            object value;
            return Prefs.TryGetValue(key, out value) && value is string ? (string)value : string.Empty;
        }

        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Prefs.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Prefs.Remove(key);
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Prefs.Select(pref => string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}",
                pref.Value is int ? "int" : pref.Value is float ? "float" : "string", Uri.EscapeDataString(pref.Key), Uri.EscapeDataString(Convert.ToString(pref.Value, CultureInfo.InvariantCulture)))));
        }

        /// <summary>Drops what is held in memory, so the next read loads the file, as a new start does.</summary>
        internal static void Forget()
        {
            _prefs = null;
        }
    }
}
