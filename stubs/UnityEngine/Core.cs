// Stand-in for the Unity engine: log, time, random, application, player prefs, screen.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Debug
    {
        /// <summary>
        /// Always true, where Unity gives true only in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => true;
        static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.RaiseLog(text, type);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception e) => Write(LogType.Exception, e);
        public static void LogException(Exception e, Object context) => Write(LogType.Exception, e);
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c, float duration = 0f) { }
        public static void DrawRay(Vector3 a, Vector3 d) { }
        public static void DrawRay(Vector3 a, Vector3 d, Color c, float duration = 0f) { }
        public static void Break() { }
    }

    public static class Time
    {
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeSinceLevelLoad => time - levelLoadTime;
        internal static float levelLoadTime;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Same as time, whereas Unity's fixedTime moves in steps of fixedDeltaTime.
        /// </summary>
        public static float fixedTime => time;
        public static float maximumDeltaTime { get; set; } = 0.333f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
        /// <summary>
        /// The step is used as given, without Unity's cap of deltaTime at maximumDeltaTime.
        /// </summary>
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        static int seed_;
        public static int seed { get => seed_; set { seed_ = value; rng = new System.Random(value); } }
        public static void InitState(int s) => seed = s;
        public static float value => (float)rng.NextDouble();
        /// <summary>The int form leaves out max; the float form includes it.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static Vector2 insideUnitCircle { get { float a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); } }
        public static Vector3 onUnitSphere => new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)).normalized;
        public static Vector3 insideUnitSphere => onUnitSphere * value;
        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static void RegisterLogCallback(LogCallback handler) { logMessageReceived += handler; }
        /// <summary>
        /// Passes an empty stack trace, where Unity can pass the stack trace of the logged message.
        /// </summary>
        internal static void RaiseLog(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);

        /// <summary>The app's folder: GAME_DATA_PATH, else the nearest Assets folder above the working or program folder.</summary>
        public static string dataPath => dataPath_ ??= FindDataPath();
        static string dataPath_;
        static string FindDataPath()
        {
            string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
            if (!string.IsNullOrEmpty(env)) return Path.GetFullPath(env);
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    if (Directory.Exists(Path.Combine(dir.FullName, "Assets", "StreamingAssets"))) return Path.Combine(dir.FullName, "Assets");
            return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        }
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        /// <summary>GAME_PERSISTENT_DATA_PATH, so runs and tests keep their state apart.</summary>
        public static string persistentDataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                string path = !string.IsNullOrEmpty(env) ? env : Path.Combine(Path.GetTempPath(), "game-persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string temporaryCachePath => Path.Combine(persistentDataPath, "cache");
        /// <summary>
        /// Always OSXPlayer whatever machine runs the code, and the flags below are fixed too;
        /// Unity reports the real platform.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.OSXPlayer;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => false;
        public static string version { get; set; } = "1.0.0";
        public static string bundleIdentifier { get; set; } = "com.game.client";
        public static string unityVersion => "4.7.2";
        public static int targetFrameRate { get; set; } = 30;
        public static bool runInBackground { get; set; }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Always ChineseSimplified, whereas Unity reads the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.ChineseSimplified;

        public static int loadedLevel { get; private set; }
        public static string loadedLevelName { get; private set; } = "";
        public static bool isLoadingLevel { get; private set; }
        /// <summary>Scene names by build index, as the host's build settings give them.</summary>
        public static readonly List<string> levels = new List<string>();
        public static void LoadLevel(string name) { isLoadingLevel = true; EngineLoop.RequestLevel(name, levels.IndexOf(name)); }
        public static void LoadLevel(int index) { isLoadingLevel = true; EngineLoop.RequestLevel(index < levels.Count ? levels[index] : index.ToString(), index); }
        public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return pendingLoad = new AsyncOperation(); }
        public static AsyncOperation LoadLevelAsync(int index) { LoadLevel(index); return pendingLoad = new AsyncOperation(); }
        static AsyncOperation pendingLoad;
        internal static void SetLoadedLevel(string name, int index) { loadedLevelName = name; loadedLevel = index; Time.levelLoadTime = Time.time; }
        internal static void LevelLoaded() { isLoadingLevel = false; if (pendingLoad != null) pendingLoad.isDone = true; pendingLoad = null; }

        public static bool isQuitting { get; private set; }
        public static void Quit() { isQuitting = true; Debug.Log("Application.Quit"); }
        public static readonly List<string> openedUrls = new List<string>();
        public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("OpenURL " + url); }
    }

    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    /// <summary>Kept in a JSON file in the persistent folder.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonData> values;
        static string loadedFrom;
        /// <summary>
        /// Every Set, DeleteKey and DeleteAll below writes this file at once, while Unity keeps
        /// changes in memory until Save or quit.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, JsonData> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, JsonData>();
                    if (File.Exists(FilePath))
                    {
                        JsonData d = JsonMapper.ToObject(File.ReadAllText(FilePath));
                        foreach (string k in d.Keys) values[k] = d[k];
                    }
                }
                return values;
            }
        }
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void SetInt(string key, int v) { Values[key] = new JsonData(v); Save(); }
        public static void SetFloat(string key, float v) { Values[key] = new JsonData((double)v); Save(); }
        public static void SetString(string key, string v) { Values[key] = new JsonData(v ?? ""); Save(); }
        public static int GetInt(string key, int def = 0) => Values.TryGetValue(key, out JsonData d) && d.IsInt ? (int)d : def;
        public static float GetFloat(string key, float def = 0f) => Values.TryGetValue(key, out JsonData d) && (d.IsDouble || d.IsInt) ? (d.IsInt ? (int)d : (float)(double)d) : def;
        public static string GetString(string key, string def = "") => Values.TryGetValue(key, out JsonData d) && d.IsString ? (string)d : def;
        public static void Save()
        {
            var d = new JsonData();
            d.SetJsonType(JsonType.Object);
            foreach (var kv in Values) d[kv.Key] = kv.Value;
            File.WriteAllText(FilePath, d.ToJson());
        }
    }

    /// <summary>The phone's own functions; a desktop player has no vibrator, so Vibrate does nothing.</summary>
    public static class Handheld
    {
        public static void Vibrate() { }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }
        public static float dpi => 96f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }
    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

    public static class QualitySettings
    {
        public static int currentLevel { get; private set; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => currentLevel = index;
    }

    public static class SystemInfo
    {
        public static int systemMemorySize => 4096;
        /// <summary>
        /// Made from the machine name, not from the hardware-based id Unity gives.
        /// </summary>
        public static string deviceUniqueIdentifier => "desktop-" + Environment.MachineName;
        public static string deviceModel => "Desktop";
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static int processorCount => Environment.ProcessorCount;
        public static int graphicsMemorySize => 1024;
    }
}
