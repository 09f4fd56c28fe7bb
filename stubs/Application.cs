// Stand-in for the Unity engine's runtime services: Time, Application, Screen, QualitySettings,
// PlayerPrefs, Resources, TextAsset, JsonUtility, Debug, Input and SceneManager. Settings come
// from environment variables (see README): GAME_DATA_PATH, GAME_SCREEN, GAME_SYSTEM_LANGUAGE.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; private set; }
        /// <summary>
        /// A fixed step of timeScale over targetFrameRate, 1/30 s at the defaults, whereas Unity's
        /// deltaTime measures how long the last frame took.
        /// </summary>
        public static float deltaTime { get { return timeScale / Application.targetFrameRate; } }
        internal static void Advance() { time += deltaTime; }
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public static class Application
    {
        public static int targetFrameRate = 30;
        /// <summary>
        /// Always Android and always mobile here, whatever the host; Unity reports the platform it
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isMobilePlatform { get { return true; } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string s = Environment.GetEnvironmentVariable("GAME_SYSTEM_LANGUAGE");
                // An unset or unknown name gives English, matched case-insensitively; Unity reads
                // the operating system's language.
                return Enum.TryParse(s, true, out SystemLanguage l) ? l : SystemLanguage.English;
            }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.CurrentDirectory, "data");
                path = Path.GetFullPath(path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() { Player.Quit(); }

        static readonly List<string> s_screenshots = new List<string>();
        /// <summary>
        /// Only records the name; FlushScreenshot later writes a blank PNG of screen size into
        /// persistentDataPath, where Unity saves the rendered frame.
        /// </summary>
        public static void CaptureScreenshot(string fileName) { s_screenshots.Add(fileName); }

        internal static void FlushScreenshot()
        {
            foreach (string name in s_screenshots)
            {
                Texture2D blank = new Texture2D(Screen.width, Screen.height);
                File.WriteAllBytes(Path.Combine(persistentDataPath, name), blank.EncodeToPNG());
            }
            s_screenshots.Clear();
        }
    }

    public static class Screen
    {
        static int Part(int index, int fallback)
        {
            string[] parts = (Environment.GetEnvironmentVariable("GAME_SCREEN") ?? "").Split('x');
            // GAME_SCREEN must read like 1280x720; an unset, malformed or non-positive part falls
            // back to 1920 or 1080, where Unity reports the real screen.
            return parts.Length == 2 && int.TryParse(parts[index], out int v) && v > 0 ? v : fallback;
        }
        public static int width { get { return Part(0, 1920); } }
        public static int height { get { return Part(1, 1080); } }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> s_values = new Dictionary<string, string>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        internal static void Load()
        {
            s_values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) s_values[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }

        public static void Save()
        {
            File.WriteAllLines(FilePath, s_values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return s_values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }
        public static void SetInt(string key, int value) { s_values[key] = value.ToString(CultureInfo.InvariantCulture); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

        /// <summary>The host registers its prefabs and placeholder textures under resource paths.</summary>
        public static void Register(string path, Object asset)
        {
            s_assets[path] = asset;
            if (asset.name == "") asset.name = Path.GetFileName(path);
        }

        public static Object Load(string path)
        {
            if (s_assets.TryGetValue(path, out Object asset)) return asset;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (string ext in new[] { ".xml", ".txt", ".json", ".bytes" })
            {
                string file = Path.Combine(dir, path + ext);
                if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            return null;
        }

        public static Object Load(string path, Type type) { Object o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return s_assets.Where(p => p.Key == path || p.Key.StartsWith(path + "/")).Select(p => p.Value).OfType<T>().ToArray();
        }

        public static int Unloaded { get; private set; }
        public static void UnloadAsset(Object asset) { if (asset != null) Unloaded++; }
        public static void UnloadUnusedAssets() { }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFields } }
        };

        // Public fields and [SerializeField] private ones, no properties: what Unity serializes.
        static void UnityFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            for (int i = info.Properties.Count - 1; i >= 0; i--)
                if (!(info.Properties[i].AttributeProvider is FieldInfo)) info.Properties.RemoveAt(i);
            foreach (FieldInfo f in info.Type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (!f.IsDefined(typeof(SerializeField), false)) continue;
                JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = o => f.GetValue(o);
                p.Set = (o, v) => f.SetValue(o, v);
                info.Properties.Add(p);
            }
        }

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), s_options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, s_options); }
    }

    public static class Debug
    {
        public static void Log(object message) { Player.Log.WriteLine(message); }
        public static void LogWarning(object message) { Player.Log.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Player.Log.WriteLine("Error: " + message); }
    }

    public static class Input
    {
        /// <summary>The pointer in world units and the primary button, fed by the host.</summary>
        public static Vector3 mousePosition;
        public static bool mouseButton;
        /// <summary>
        /// Only "mouse 0" is known here; any other key name gives false, where Unity reads that
        /// key.
        /// </summary>
        public static bool GetKey(string name) { return name == "mouse 0" && mouseButton; }
    }

    public enum TextAnchor { UpperLeft, LowerRight }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) { Player.LoadScene(name); }
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>Stand-in: the scripts only import this namespace.</summary>
    public static class Analytics { }
}
