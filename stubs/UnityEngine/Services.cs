/*
 * Stand-in for Unity's services: Debug (prints), PlayerPrefs (kept in a JSON file between runs;
 * the host may set its path), Resources (reads the Resources folder copied beside the build:
 * .json/.txt as TextAsset, .png as Texture2D, .wav as AudioClip), Application (the platform is
 * Android), SceneManager, Handheld, and the Android activity, which prints and records every call
 * and answers nothing: it stands in for the ad SDK and the splash screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Routes Unity service calls to Host: logs go to Host.Log, scene count, scene index and scene
    /// loads are answered by Host, and PlayerPrefs reads its file lazily on first use after a path
    /// change.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) => Host.Log(message?.ToString());
        public static void LogWarning(object message) => Host.Log("Warning: " + message);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

        /// <summary>The file the values are kept in; setting it reads that file.</summary>
        public static string FilePath
        {
            get => path;
            set { path = value; values = null; }
        }

        static Dictionary<string, JsonElement> Values => values ??= File.Exists(path)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
            : new Dictionary<string, JsonElement>();

        static void Set(string key, object value) => Values[key] = JsonSerializer.SerializeToElement(value);

        /// <summary>
        /// Setters change only the in-memory values, and the file changes only on Save, whereas
        /// Unity also writes PlayerPrefs on quit.
        /// </summary>
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(Values));
        /// <summary>Every key and value, for the host's listing.</summary>
        public static IEnumerable<string> All => Values.OrderBy(p => p.Key).Select(p => p.Key + " = " + p.Value);
    }

    public class TextAsset : Object { public string text; }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public static class Resources
    {
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        static Object Read(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".json": case ".txt": return new TextAsset { name = name, text = File.ReadAllText(file) };
                case ".png": return new Texture2D { name = name };
                case ".wav": return new AudioClip { name = name };
                default: return null;
            }
        }

        public static Object Load(string path)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            return file == null ? null : Read(file);
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            return !Directory.Exists(dir) ? new T[0]
                : Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f).Select(Read).OfType<T>().ToArray();
        }
    }

    public enum RuntimePlatform { WindowsEditor, Android }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int loadedLevel => Host.SceneIndex;
    }

    public static class Handheld
    {
        public static void Vibrate() => Host.Log("Handheld.Vibrate");
    }

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Every method the game called on the activity, in order.</summary>
        public static readonly List<string> Calls = new List<string>();
        static readonly AndroidJavaObject activity = new AndroidJavaObject();

        /// <summary>
        /// Arguments are ignored and no Java method runs, unlike Unity.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            Calls.Add(methodName);
            Host.Log("activity: " + methodName);
        }
        public T GetStatic<T>(string fieldName) => fieldName == "currentActivity" ? (T)(object)activity : default;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// The class name is ignored, whereas Unity looks up that Java class.
        /// </summary>
        public AndroidJavaClass(string className) { }
    }

    public class AsyncOperation { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Host.SceneCount;
        public static void LoadScene(int sceneBuildIndex) => Host.RequestScene(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Host.RequestScene(Host.SceneIndexOf(sceneName));
        /// <summary>
        /// The returned operation has no progress or completion state, unlike Unity's.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { LoadScene(sceneBuildIndex); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
    }
}
