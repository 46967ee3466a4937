// Stand-in for UnityEngine's PlayerPrefs (Unity engine): kept in the file Host.PlayerPrefsFile,
// written through on every change (one entry a line: base64 key, type letter, base64 value), so a
// save survives a restart of the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, KeyValuePair<char, string>> entries;
        static string loadedFrom;

        static Dictionary<string, KeyValuePair<char, string>> Entries
        {
            get
            {
                string file = Host.PlayerPrefsFile;
                if (entries == null || loadedFrom != file)
                {
                    entries = new Dictionary<string, KeyValuePair<char, string>>();
                    loadedFrom = file;
                    if (File.Exists(file))
                    {
                        foreach (string line in File.ReadAllLines(file))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length == 3 && parts[1].Length == 1)
                                entries[Decode(parts[0])] = new KeyValuePair<char, string>(parts[1][0], Decode(parts[2]));
                        }
                    }
                }
                return entries;
            }
        }

        internal static void Unload()
        {
            entries = null;
        }

        static string Decode(string text)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(text));
        }

        static string Encode(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        static void Write()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, KeyValuePair<char, string>> entry in entries)
                text.Append(Encode(entry.Key)).Append('\t').Append(entry.Value.Key).Append('\t').Append(Encode(entry.Value.Value)).Append('\n');
            string directory = Path.GetDirectoryName(Path.GetFullPath(loadedFrom));
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);
            File.WriteAllText(loadedFrom, text.ToString());
        }

        static void Set(string key, char type, string value)
        {
            Entries[key] = new KeyValuePair<char, string>(type, value);
            Write();
        }

        static string Get(string key, char type)
        {
            KeyValuePair<char, string> entry;
            return Entries.TryGetValue(key, out entry) && entry.Key == type ? entry.Value : null;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value = Get(key, 'i');
            return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string value = Get(key, 'f');
            return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value)
        {
            Set(key, 's', value ?? string.Empty);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, 's') ?? defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Entries.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Entries.Remove(key))
                Write();
        }

        public static void DeleteAll()
        {
            Entries.Clear();
            Write();
        }

        public static void Save()
        {
        }
    }
}
