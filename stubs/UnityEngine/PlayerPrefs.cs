// A plain stand-in for the Unity engine: the save folder and small key-value prefs kept in a text file there.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The environment variable PERSISTENT_DATA_PATH when set, else a folder under the user's local application data.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                return string.IsNullOrEmpty(p) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game") : p;
            }
        }

        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    // Reread whenever persistentDataPath changes (each test has its own).
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null && loadedFrom == Application.persistentDataPath) return prefs;
                loadedFrom = Application.persistentDataPath;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length != 3) continue;
                        if (p[1] == "int") prefs[p[0]] = int.Parse(p[2], CultureInfo.InvariantCulture);
                        else prefs[p[0]] = float.Parse(p[2], CultureInfo.InvariantCulture);
                    }
                return prefs;
            }
        }

        /// <summary>0 when the key was never set as an int.</summary>
        public static int GetInt(string key) => Prefs.TryGetValue(key, out object v) && v is int i ? i : 0;
        /// <summary>0 when the key was never set as a float.</summary>
        public static float GetFloat(string key) => Prefs.TryGetValue(key, out object v) && v is float f ? f : 0f;
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }

        static void Set(string key, object value)
        {
            Prefs[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> kv in prefs)
                lines.Add(kv.Key + "\t" + (kv.Value is int ? "int" : "float") + "\t" + ((IFormattable)kv.Value).ToString(null, CultureInfo.InvariantCulture));
            Directory.CreateDirectory(loadedFrom);
            File.WriteAllLines(FilePath, lines);
        }
    }
}
