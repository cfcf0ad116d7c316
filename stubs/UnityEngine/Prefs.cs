// Stand-in for the Unity engine's PlayerPrefs and Resources, written from the game's callers (no engine source).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // One line per key: type letter (i, f, s), tab, escaped key, tab, escaped value; in persistentDataPath/PlayerPrefs.txt.
        static Dictionary<string, object> prefs;
        static string loadedFrom;
        /// <summary>
        /// Prefs are kept in a tab-separated text file under persistentDataPath in this stub, while
        /// Unity keeps them in a platform store such as the registry or a plist.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null && loadedFrom == FilePath) return prefs;
                prefs = new Dictionary<string, object>();
                loadedFrom = FilePath;
                if (File.Exists(loadedFrom))
                    foreach (var parts in File.ReadAllLines(loadedFrom).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                    {
                        string key = Uri.UnescapeDataString(parts[1]), v = Uri.UnescapeDataString(parts[2]);
                        prefs[key] = parts[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                            : parts[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return prefs;
            }
        }

        /// <summary>
        /// Every set rewrites the whole file here, whereas Unity holds changes in memory until Save
        /// is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { Prefs[key] = value; Save(); }
        static T Get<T>(string key, T defaultValue) => Prefs.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void SetInt(string key, int value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);

        public static void Save()
        {
            var p = Prefs;
            Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
            File.WriteAllLines(loadedFrom, p.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
                + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }
    }

    public static class Resources
    {
        // Assets come from Resources/<path>.csv|.txt|.json (TextAsset) or Resources/<path>.png (Texture2D) beside the built assembly.
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            if (cache.TryGetValue(key, out var hit) && hit != null) return hit;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            Object asset = null;
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                string text = new[] { ".csv", ".txt", ".json" }.Select(e => file + e).FirstOrDefault(File.Exists);
                if (text != null) asset = new TextAsset(File.ReadAllText(text)) { name = Path.GetFileName(path) };
            }
            if (asset == null && systemTypeInstance.IsAssignableFrom(typeof(Texture2D)) && File.Exists(file + ".png"))
            {
                byte[] h = new byte[24];
                using (var s = File.OpenRead(file + ".png")) s.ReadExactly(h, 0, Math.Min(24, (int)s.Length));
                int Int(int at) => h[at] << 24 | h[at + 1] << 16 | h[at + 2] << 8 | h[at + 3];
                // Only the width and height in the PNG header are read, so the texture holds no
                // pixels, unlike a texture imported by Unity.
                asset = new Texture2D(Int(16), Int(20)) { name = Path.GetFileName(path) };
            }
            if (asset != null) cache[key] = asset;
            return asset;
        }
    }
}
