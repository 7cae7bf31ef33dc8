// Stands in for Unity's UnityEngine.Resources, TextAsset and PlayerPrefs. Resources reads text assets from
// <AppContext.BaseDirectory>/Assets/Resources/<path>.(csv|txt|json|bytes); any other asset is absent, so it is a
// blank one: a prefab is a GameObject asset named after the path (not in the scene; the host's EngineLoop.Assets
// may add the game's scripts to it), any other type a blank instance (the host's EngineLoop.AssetContents may fill
// it). PlayerPrefs live in $GAME_DATA_DIR/playerprefs.json (default: the working folder), saved on Save() and at exit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly string[] s_ext = { ".csv", ".txt", ".json", ".bytes" };

        public static Object Load(string path)
        {
            foreach (var kv in EngineLoop.AssetTypes)
                if (path == kv.Key || kv.Key.EndsWith("/") && path.StartsWith(kv.Key)) return Load(path, kv.Value);
            return Load(path, typeof(Object));
        }
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                var file = TextFile(path);
                if (file != null) return new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
                if (type == typeof(TextAsset)) return null;
            }
            string name = path.Substring(path.LastIndexOf('/') + 1), key = type.FullName + ":" + path;
            bool prefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (prefab) key = "GameObject:" + path;
            // This stub makes a missing asset into a blank object and caches it under its key,
            // while Unity's Resources.Load returns null for a missing asset.
            if (!s_cache.TryGetValue(key, out var a) || !a)
            {
                if (prefab)
                {
                    var g = new GameObject(name) { m_asset = true, m_placeholder = true };
                    s_cache[key] = a = g;
                    if (EngineLoop.Assets.TryGetValue(path, out var fill))
                        try { fill(g); } catch (Exception e) { Debug.LogException(e); }
                }
                else
                {
                    try { a = (Object)Activator.CreateInstance(type, true); } catch { return null; }
                    a.name = name;
                    s_cache[key] = a;
                    if (EngineLoop.AssetContents.TryGetValue(path, out var contents))
                        try { contents(a); } catch (Exception e) { Debug.LogException(e); }
                }
            }
            return typeof(Component).IsAssignableFrom(type) ? ((GameObject)a).GetComponent(type) : a;
        }

        static string TextFile(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"), full = Path.Combine(dir, path);
            foreach (var e in s_ext) if (File.Exists(full + e)) return full + e;
            // Unity's paths ignore case.
            dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var want = Path.GetFileName(full);
            return Directory.EnumerateFiles(dir).FirstOrDefault(f => s_ext.Any(e => string.Equals(Path.GetFileName(f), want + e, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// This stub reports a finished operation at once and unloads nothing, while Unity frees
        /// unreferenced assets asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1 };
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_data;
        static string s_file;
        static bool s_dirty;

        static PlayerPrefs() { AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Save(); } catch (IOException) { } }; }

        static Dictionary<string, object> Data
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                var file = Path.Combine(string.IsNullOrEmpty(dir) ? Directory.GetCurrentDirectory() : dir, "playerprefs.json");
                if (s_data != null && file == s_file) return s_data;
                Save();
                s_file = file;
                s_data = new Dictionary<string, object>();
                if (File.Exists(file))
                    foreach (var kv in JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file)))
                        s_data[kv.Key] = kv.Value is long l ? (int)l : kv.Value is double d ? (float)d : kv.Value;
                return s_data;
            }
        }

        static void Set(string key, object value) { Data[key] = value; s_dirty = true; }
        static T Get<T>(string key, T defaultValue) => Data.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static void DeleteAll() { Data.Clear(); s_dirty = true; }

        public static void Save()
        {
            if (s_data == null || !s_dirty) return;
            Directory.CreateDirectory(Path.GetDirectoryName(s_file));
            File.WriteAllText(s_file, JsonConvert.SerializeObject(s_data));
            s_dirty = false;
        }
    }
}
