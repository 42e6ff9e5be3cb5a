// Stand-in for the Unity engine (UnityEngine): clocks, app info, log, vibration, screen, saved
// preferences (in memory and in the file the host names), JSON and placeholder assets by path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Static engine services backed by the host and plain .NET.
    /// </summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Not stopped by timeScale.
        /// </summary>
        public static float unscaledTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Application
    {
        public static string version
        {
            // The assembly version in three parts; Unity gives the app version from the player
            // settings.
            get { return typeof(Application).Assembly.GetName().Version.ToString(3); }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            EngineHost.Tell("log: " + message);
        }

        public static void LogWarning(object message)
        {
            EngineHost.Tell("warning: " + message);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            EngineHost.Tell("vibrate");
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed and writable here; Unity's are read-only and report the device.
        /// </summary>
        public static float dpi = 400f;
        public static int width = 1080;
        public static int height = 1920;
    }

    /// <summary>
    /// Unity also has Stationary and Canceled.
    /// </summary>
    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values = new Dictionary<string, string>();
        private static string file;

        internal static void Open(string path)
        {
            file = path;
            values.Clear();
            if (path != null && File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int at = line.IndexOf('=');
                    values[line.Substring(0, at)] = line.Substring(at + 1);
                }
            }
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
            if (file != null)
            {
                // Saves at every set; Unity writes on PlayerPrefs.Save or on quit.
                File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
            }
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Also covers public properties, which Unity's JsonUtility skips.
        /// </summary>
        private static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// A blank placeholder named after the path when a file of that path (any extension) stands
        /// under Resources/ beside the program; else null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!EngineHost.loaded.TryGetValue(path, out Object asset))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
                string name = Path.GetFileName(path);
                if (!Directory.Exists(dir) || Directory.GetFiles(dir, name + ".*").Length == 0)
                {
                    return null;
                }
                asset = typeof(T) == typeof(GameObject) ? EngineHost.Prefab(name) : (Object)Activator.CreateInstance(typeof(T));
                asset.name = name;
                EngineHost.loaded[path] = asset;
            }
            return asset as T;
        }
    }
}
