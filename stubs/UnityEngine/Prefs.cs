// Stand-in for UnityEngine.PlayerPrefs: saved values kept in a text file, one key a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    // Each line is "i" or "s", the key and the value, split by tabs; backslash escapes tab, line breaks and itself.
    public sealed class PlayerPrefs
    {
        static Dictionary<string, object> values;

        // The file the prefs live in: $PLAYERPREFS_FILE, else playerprefs.txt in the working folder. Open re-reads it.
        public static string path;

        public static int GetInt(string key) { object v; return Load().TryGetValue(key, out v) && v is int ? (int)v : 0; }
        public static string GetString(string key) { object v; return Load().TryGetValue(key, out v) && v is string ? (string)v : ""; }
        public static bool HasKey(string key) { return Load().ContainsKey(key); }
        /// <summary>
        /// Each set here writes the whole file at once, whereas Unity keeps changes in memory until
        /// Save or quit.
        /// </summary>
        public static void SetInt(string key, int value) { Load()[key] = value; Save(); }
        public static void SetString(string key, string value) { Load()[key] = value ?? ""; Save(); }

        /// <summary>
        /// Open and Keys are not part of Unity's PlayerPrefs, which has no way to pick its file or
        /// list its keys.
        /// </summary>
        public static void Open(string file)
        {
            path = file;
            values = null;
            Load();
        }
        public static void Save()
        {
            StringBuilder s = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Load())
                s.Append(kv.Value is int ? "i" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.ToString())).Append('\n');
            string temp = path + ".tmp";
            File.WriteAllText(temp, s.ToString());
            File.Move(temp, path, true);
        }
        public static IEnumerable<string> Keys { get { return new List<string>(Load().Keys); } }

        static Dictionary<string, object> Load()
        {
            if (values != null) return values;
            if (path == null) path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
            values = new Dictionary<string, object>();
            if (!File.Exists(path)) return values;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] f = line.Split('\t');
                if (f.Length != 3) continue;
                string v = Unescape(f[2]);
                int n;
                if (f[0] == "i" && int.TryParse(v, out n)) values[Unescape(f[1])] = n;
                else if (f[0] == "s") values[Unescape(f[1])] = v;
            }
            return values;
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
                }
                b.Append(c);
            }
            return b.ToString();
        }
    }
}
