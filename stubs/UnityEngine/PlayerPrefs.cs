// Stand-in for UnityEngine's PlayerPrefs (Unity engine): kept in the file Host.PlayerPrefsFile,
// written through on every change (one entry a line: base64 key, tab, base64 value), so a save
// survives a restart of the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> entries;
        static string loadedFrom;

        static Dictionary<string, string> Entries
        {
            get
            {
                string file = Host.PlayerPrefsFile;
                if (entries == null || loadedFrom != file)
                {
                    entries = new Dictionary<string, string>();
                    loadedFrom = file;
                    if (File.Exists(file))
                    {
                        foreach (string line in File.ReadAllLines(file))
                        {
                            string[] parts = line.Split('\t');
                            if (parts.Length == 2)
                                entries[Decode(parts[0])] = Decode(parts[1]);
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

        /// <summary>
        /// The whole file is rewritten on each call, where Unity holds changes in memory and writes
        /// them on PlayerPrefs.Save or when the application quits.
        /// </summary>
        static void Write()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, string> entry in entries)
                text.Append(Encode(entry.Key)).Append('\t').Append(Encode(entry.Value)).Append('\n');
            string directory = Path.GetDirectoryName(Path.GetFullPath(loadedFrom));
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);
            File.WriteAllText(loadedFrom, text.ToString());
        }

        public static void SetString(string key, string value)
        {
            Entries[key] = value ?? string.Empty;
            Write();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Entries.TryGetValue(key, out value) ? value : defaultValue;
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
    }
}
