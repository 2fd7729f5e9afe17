// Stand-in for UnityEngine's PlayerPrefs: saved ints, floats and strings, kept in one text file ($PLAYER_PREFS or ~/.playerprefs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> cache;

        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYER_PREFS");
                return string.IsNullOrEmpty(path)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs")
                    : path;
            }
        }

        // Read from the file on first use; one "type<TAB>key<TAB>value" line per key, i/f/s for int, float, string.
        static Dictionary<string, object> Data
        {
            get
            {
                if (cache != null)
                {
                    return cache;
                }
                cache = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length != 3)
                        {
                            continue;
                        }
                        string key = Unescape(parts[1]), value = Unescape(parts[2]);
                        if (parts[0] == "i" && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
                        {
                            cache[key] = i;
                        }
                        else if (parts[0] == "f" && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
                        {
                            cache[key] = f;
                        }
                        else if (parts[0] == "s")
                        {
                            cache[key] = value;
                        }
                    }
                }
                return cache;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) => Data.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetFloat(string key, float value) => Set(key, value);

        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static bool HasKey(string key) => Data.ContainsKey(key);

        public static void DeleteAll()
        {
            Data.Clear();
            Save();
        }

        /// <summary>
        /// Each Set, and DeleteAll, writes the whole file at once here, where Unity keeps changes
        /// in memory until Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value)
        {
            Data[key] = value;
            Save();
        }

        public static void Save()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Data)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            string path = Path.GetFullPath(FilePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path + ".tmp", text.ToString());
            File.Move(path + ".tmp", path, true);
        }

        // Drops what was read, so the next use reads the file again.
        internal static void Forget()
        {
            cache = null;
        }

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char next = s[++i];
                    result.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
                }
                else
                {
                    result.Append(s[i]);
                }
            }
            return result.ToString();
        }
    }
}
