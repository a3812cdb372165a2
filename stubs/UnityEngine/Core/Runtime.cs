// Stand-in for Unity's runtime services: Time, Debug, Application, PlayerPrefs (a JSON file in
// persistentDataPath), JsonUtility (public fields, System.Text.Json), SceneManager and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        /// <summary>
        /// realtimeSinceStartup equals time, which is game time driven by the loop, not a wall
        /// clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => time;
        public static int frameCount { get; private set; }
        public static float timeScale = 1;
        /// <summary>
        /// time adds the unscaled step while deltaTime is scaled, so timeScale 0 still advances
        /// time here, whereas in Unity Time.time follows timeScale.
        /// </summary>
        internal static void Advance(float dt) { frameCount++; deltaTime = dt * timeScale; time += dt; }
        internal static void Reset() { time = 0; deltaTime = 0; frameCount = 0; timeScale = 1; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English, Chinese, ChineseSimplified, ChineseTraditional, French, German, Italian, Portuguese, Spanish, Japanese, Russian, Unknown }

    public static class Application
    {
        /// <summary>The player's `network on|off` command sets this.</summary>
        internal static bool s_Online = true;
        /// <summary>
        /// Unity's default is -1, the platform's default rate, while here it starts at 30.
        /// </summary>
        public static int targetFrameRate = 30;
        public static NetworkReachability internetReachability => s_Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        static string Folder(string variable, string fallback)
        {
            string path = Environment.GetEnvironmentVariable(variable);
            if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unityplayer", fallback);
            Directory.CreateDirectory(path);
            return path;
        }
        /// <summary>UNITY_PERSISTENT_DATA_PATH, or ~/.unityplayer/persistent.</summary>
        public static string persistentDataPath => Folder("UNITY_PERSISTENT_DATA_PATH", "persistent");
        /// <summary>UNITY_DATA_PATH, or ~/.unityplayer/Assets.</summary>
        public static string dataPath => Folder("UNITY_DATA_PATH", "Assets");
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        public static void Quit() => Console.WriteLine("Application.Quit");
    }

    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Store s_Store;
        static string s_Path;
        static Store Data
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Store == null || s_Path != path)
                {
                    s_Path = path;
                    s_Store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                }
                return s_Store;
            }
        }
        static void Save() => File.WriteAllText(s_Path, JsonSerializer.Serialize(s_Store, new JsonSerializerOptions { WriteIndented = true }));
        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
        /// <summary>
        /// Each setter writes the file at once, where Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit, and this stub has no public Save.
        /// </summary>
        public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value; Save(); }
        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        public static void DeleteKey(string key) { Remove(key); Save(); }
        public static void DeleteAll() { Data.ints.Clear(); Data.floats.Clear(); Data.strings.Clear(); Save(); }
        static void Remove(string key) { Data.ints.Remove(key); Data.floats.Remove(key); Data.strings.Remove(key); }
    }

    public static class JsonUtility
    {
        /// <summary>Public fields only, as Unity's serializer.</summary>
        internal static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        if (info.Kind != JsonTypeInfoKind.Object) return;
                        foreach (JsonPropertyInfo p in info.Properties.Where(p => !(p.AttributeProvider is FieldInfo)).ToList())
                            info.Properties.Remove(p);
                    }
                }
            }
        };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), s_Options);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type) => string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize(json, type, s_Options);
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly System.Threading.Tasks.Task<HttpResponseMessage> m_Task;
        public WWW(string url) { m_Task = s_Client.GetAsync(url); }
        public WWW(string url, byte[] postData) { m_Task = s_Client.PostAsync(url, new ByteArrayContent(postData)); }
        public bool isDone => m_Task.IsCompleted;
        public string error => !isDone ? null : m_Task.IsFaulted || m_Task.IsCanceled ? (m_Task.Exception?.GetBaseException().Message ?? "canceled") : m_Task.Result.IsSuccessStatusCode ? null : ((int)m_Task.Result.StatusCode).ToString();
        public string text => isDone && error == null ? m_Task.Result.Content.ReadAsStringAsync().Result : "";
        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public struct Scene { public string name { get; internal set; } }

    public static class SceneManager
    {
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        static Scene s_Active = new Scene { name = "" };
        /// <summary>The player registers how a scene is built (engine scenes are not files here).</summary>
        internal static Action<string> s_SceneBuilder;
        public static Scene GetActiveScene() => s_Active;

        public static void LoadScene(string sceneName)
        {
            // Objects are destroyed and the new scene is built at once, whereas Unity finishes
            // LoadScene in the next frame.
            foreach (GameObject root in s_Roots.ToArray()) if (!root.m_DontDestroy) Object.DestroyImmediate(root);
            s_Active = new Scene { name = sceneName };
            s_SceneBuilder?.Invoke(sceneName);
        }
        /// <summary>Roots of the loaded scene, for the player's `show`.</summary>
        internal static GameObject[] GetRootObjects() => s_Roots.ToArray();
    }
}
