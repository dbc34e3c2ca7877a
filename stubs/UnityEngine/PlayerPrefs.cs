// Stand-in for Unity's PlayerPrefs (ints) and Resources, both filled by the host.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static bool HasKey(string key) { return ints.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            int v;
            return ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        // Written through to the host's file at once, as if the game were quit after each change.
        public static void SetInt(string key, int value)
        {
            ints[key] = value;
            Save();
        }

        public static void Save()
        {
            if (Engine.prefsFile != null) File.WriteAllLines(Engine.prefsFile, ints.Select(p => p.Key + "=" + p.Value));
        }

        internal static void Load(string file)
        {
            ints.Clear();
            if (file == null || !File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                int eq = line.LastIndexOf('='), v;
                if (eq > 0 && int.TryParse(line.Substring(eq + 1), out v)) ints[line.Substring(0, eq)] = v;
            }
        }
    }

    public static class Resources
    {
        static Dictionary<string, Object> items = new Dictionary<string, Object>();

        public static void Add(string path, Object obj) { items[path] = obj; }

        public static Object Load(string path)
        {
            Object o;
            return items.TryGetValue(path, out o) ? o : null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        internal static void Clear() { items.Clear(); }
    }
}
