// Stand-in for the Unity engine (stubs/UnityEngine): Debug (to the console), Time (advanced by StandIn.Frame),
// Application, PlayerPrefs (a file under persistentDataPath), Resources (the files copied to <output>/Resources),
// TextAsset, Screen, Input (nothing pressed), SystemInfo, QualitySettings, the attributes, and SceneManagement.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unity's LogType also has Assert = 1; it is absent here, so 1 names no member.
    /// </summary>
    public enum LogType { Error, Warning = 2, Log, Exception }

    public static class Debug
    {
        internal static ILogger unityLogger { get; } = new Logger();
        public static ILogger logger => unityLogger;

        static void Write(LogType type, object message)
        {
            var text = message?.ToString() ?? "Null";
            var w = type == LogType.Log ? Console.Out : Console.Error;
            w.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.RaiseLog(text, type == LogType.Exception ? message is Exception e ? e.StackTrace : "" : "", type);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
        internal static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
        void Log(string tag, object message);
        void LogWarning(string tag, object message);
        void LogError(string tag, object message);
    }

    // writes through Debug, with the tag before the message; types above filterLogType are dropped
    internal class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;
        bool Allowed(LogType type) => logEnabled && (type == LogType.Exception || type <= filterLogType);
        public void Log(string tag, object message) { if (Allowed(LogType.Log)) Debug.Log(tag + ": " + message); }
        public void LogWarning(string tag, object message) { if (Allowed(LogType.Warning)) Debug.LogWarning(tag + ": " + message); }
        public void LogError(string tag, object message) { if (Allowed(LogType.Error)) Debug.LogError(tag + ": " + message); }
    }

    public static class Time
    {
        static float scale = 1;
        public static float time { get; private set; }
        internal static float unscaledTime { get; private set; }
        internal static float levelLoadTime;
        public static float deltaTime => StandIn.FrameTime * scale;
        internal static float unscaledDeltaTime => StandIn.FrameTime;
        public static int frameCount { get; private set; }
        internal static void Advance() { frameCount++; time += deltaTime; unscaledTime += unscaledDeltaTime; }
        internal static void Restart() { frameCount = 0; time = 0; unscaledTime = 0; levelLoadTime = 0; scale = 1; }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static event LogCallback logMessageReceivedThreaded;
        internal static event Action quitting;
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
        }

        /// <summary>
        /// These are fixed values: Unity reports the running state and platform, while here the
        /// game always appears as a Linux player outside the editor.
        /// </summary>
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        internal static string productName => "Cyrevio";
        internal static string companyName => "Cyrevio";
        public static int targetFrameRate { get; set; } = 60;
        public static string dataPath => AppContext.BaseDirectory;
        // this machine's user folder, unless UNITY_PERSISTENT_DATA_PATH points elsewhere (tests isolate it so)
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), companyName, productName);
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static void Quit() { StandIn.Quit(); quitting?.Invoke(); }
        /// <summary>
        /// This only logs the link; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }

    // the keys of PlayerPrefs, kept as JSON in PlayerPrefs.json under persistentDataPath
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string> Values
        {
            get
            {
                var file = File;
                if (values == null || loadedFrom != file)
                {
                    loadedFrom = file;
                    values = System.IO.File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(file)) : new Dictionary<string, string>();
                }
                return values;
            }
        }
        internal static void Forget() => values = null;
        /// <summary>
        /// Every Set writes the whole file at once, whereas Unity keeps changes in memory until
        /// Save or quit.
        /// </summary>
        static void Set(string key, string value) { Values[key] = value; Save(); }
        static string Get(string key, char type) => Values.TryGetValue(key, out var v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null;

        public static void SetInt(string key, int value) => Set(key, "i" + value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, "f" + value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, "s" + value);
        public static int GetInt(string key, int defaultValue) => Get(key, 'i') is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue) => Get(key, 'f') is string s ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, 's') ?? defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void Save() => System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values));
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        internal TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(string name, byte[] bytes) { this.name = name; data = bytes; }
        public byte[] bytes => data;
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public override string ToString() => text;
    }

    // Resources.Load reads <output>/Resources/<path>.<any extension> as a TextAsset; art and prefabs, which are
    // not shipped, come back as a blank placeholder of the asked type (kept, so that each path gives one asset)
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        static string FindFile(string path)
        {
            var full = Path.Combine(Root, path.Replace('\\', '/'));
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var name = Path.GetFileName(full);
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
        }
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            var file = FindFile(path);
            if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
                return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
            // A path with no file, or a type that a TextAsset cannot fill, gives a placeholder or
            // null here; Unity returns null for an asset it cannot find.
            return Placeholder(path, type);
        }

        // a prefab asked for by an abstract script holds one of its concrete scripts: the only one, or the one of the
        // mobile build (the game runs as GameRoot.IsMobile())
        static Type ConcreteComponent(Type type)
        {
            var concrete = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
            {
                try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
            }).Where(t => !t.IsAbstract && type.IsAssignableFrom(t)).ToList();
            return concrete.Count == 1 ? concrete[0] : concrete.FirstOrDefault(t => t.Name.EndsWith("Mobile"));
        }

        internal static Object Placeholder(string path, Type type)
        {
            if (type.IsAbstract && typeof(Component).IsAssignableFrom(type)) type = ConcreteComponent(type);
            if (type == null || type.IsAbstract || type == typeof(Object) || type == typeof(TextAsset) || !typeof(Object).IsAssignableFrom(type)) return null;
            if (placeholders.TryGetValue((path, type), out var found) && found) return found;
            var name = Path.GetFileName(path);
            Object asset;
            if (type == typeof(GameObject)) asset = GameObject.NewAsset(name);
            else if (typeof(Component).IsAssignableFrom(type)) asset = GameObject.NewAsset(name).AddComponent(type);
            else if (typeof(ScriptableObject).IsAssignableFrom(type)) asset = ScriptableObject.CreateInstance(type);
            else if (type == typeof(Texture2D)) asset = new Texture2D(1, 1);
            else asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return placeholders[(path, type)] = asset;
        }
    }

    // An asset bundle: the stand-in reads no bundle format, so its assets are blank placeholders of the asked type
    public sealed class AssetBundle : Object
    {
        /// <summary>
        /// Any non-empty bytes give a bundle, whereas Unity returns null for data that is not a
        /// valid bundle.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary) => binary == null || binary.Length == 0 ? null : new AssetBundle();
        public T LoadAsset<T>(string name) where T : Object => (T)Resources.Placeholder(name, typeof(T));
        /// <summary>
        /// The body is empty and the argument is ignored; Unity frees the bundle and, when the
        /// argument is true, also its loaded assets.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public sealed class Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        internal int refreshRate { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080 at 96 dpi until SetResolution is called; Unity reports
        /// the real display.
        /// </summary>
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static float dpi => 96;
        public static bool fullScreen { get; set; }
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        public static Resolution[] resolutions => new[] { currentResolution };
        /// <summary>
        /// The new size holds at once, whereas Unity switches only when the current frame is done.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class QualitySettings
    {
        public static string[] names { get; } = { "Low", "Medium", "High" };
        static int level = 2;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
        public static int antiAliasing { get; set; }
    }

    public enum DeviceType { Handheld = 1, Desktop = 3 }

    public static class SystemInfo
    {
        public static DeviceType deviceType => DeviceType.Desktop;
        /// <summary>
        /// This is fixed to Null, which Unity reports only when no graphics device is in use.
        /// </summary>
        public static Rendering.GraphicsDeviceType graphicsDeviceType => Rendering.GraphicsDeviceType.Null;
    }

    public enum KeyCode { Tab = 9, Escape = 27, Space = 32, RightShift = 303, LeftShift, Mouse0 = 323 }
    public enum TouchPhase { Began }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    // no device: nothing is pressed or touched but the pointer's taps that the start or a test asks for (StandIn.Tap: the
    // left button down in the next frame and up in the frame after, at the point the pointer is put on; StandIn.Point moves
    // it, as a drag does, with no tap); a mouse button
    // is also reported released in the frame after a Selectable's pointer up with it (the event system's input module,
    // in Unity, runs in that frame)
    public static class Input
    {
        static int releasedButton, releasedFrame = -1, pressedFrame = -1;
        static Vector3 pointer;
        internal static void PointerUp(int button) { releasedButton = button; releasedFrame = Time.frameCount + 1; }
        internal static void Tap(Vector2 at) { pointer = at; pressedFrame = Time.frameCount + 1; releasedButton = 0; releasedFrame = Time.frameCount + 2; }
        internal static void Point(Vector2 at) => pointer = at;
        internal static void Restart() { releasedFrame = pressedFrame = -1; pointer = Vector3.zero; }
        public static bool anyKey => false;
        public static bool anyKeyDown => false;
        public static Vector3 mousePosition => pointer;
        public static Vector2 mouseScrollDelta => Vector2.zero;
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
        // the left mouse button's key code is the left button
        public static bool GetKey(KeyCode key) => key == KeyCode.Mouse0 && GetMouseButton(0);
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Mouse0 && GetMouseButtonDown(0);
        public static bool GetKeyUp(KeyCode key) => key == KeyCode.Mouse0 && GetMouseButtonUp(0);
        /// <summary>
        /// The button reads as held only in the pressed frame, the same as GetMouseButtonDown; in
        /// Unity it stays true every frame until release.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && Time.frameCount == pressedFrame;
        public static bool GetMouseButtonDown(int button) => button == 0 && Time.frameCount == pressedFrame;
        public static bool GetMouseButtonUp(int button) => button == releasedButton && Time.frameCount == releasedFrame;
        /// <summary>
        /// This is false for any name, whereas Unity throws for a button that is not set up.
        /// </summary>
        public static bool GetButtonDown(string name) => false;
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    // the attributes exist and do nothing
    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { internal readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public sealed class TooltipAttribute : PropertyAttribute { internal readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    public sealed class RangeAttribute : PropertyAttribute { internal readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } public int order { get; set; } }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
        internal string oldName { get; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal Scene(string name, int index) { this.name = name; buildIndex = index; }
        public string name { get; }
        internal int buildIndex { get; }
        /// <summary>
        /// Scenes here are equal by name; Unity compares a per-scene handle.
        /// </summary>
        public static bool operator ==(Scene a, Scene b) => a.name == b.name;
        public static bool operator !=(Scene a, Scene b) => a.name != b.name;
        public override bool Equals(object o) => o is Scene s && s == this;
        public override int GetHashCode() => name?.GetHashCode() ?? 0;
    }

    // scenes are not written: loading one destroys what DontDestroyOnLoad did not keep, and StandIn.SceneLoader
    // builds its root objects
    public static class SceneManager
    {
        static Scene active = new Scene("", 0);
        static readonly List<string> names = new List<string>();
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static event UnityEngine.Events.UnityAction<Scene> sceneUnloaded;
        internal static event UnityEngine.Events.UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        /// <summary>
        /// The scene loads at once, inside this call; Unity finishes a LoadScene in the next frame.
        /// </summary>
        internal static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            var old = active;
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in GameObject.live.ToArray())
                    if (go.transform.parent == null && !go.keptOnLoad) Object.DestroyImmediate(go);
                sceneUnloaded?.Invoke(old);
            }
            // Any name is accepted and given the next index, whereas Unity logs an error for a
            // scene that is not in the build.
            if (!names.Contains(sceneName)) names.Add(sceneName);
            var scene = new Scene(sceneName, names.IndexOf(sceneName));
            if (mode == LoadSceneMode.Single) { active = scene; Time.levelLoadTime = Time.time; }
            StandIn.SceneLoader?.Invoke(sceneName);
            sceneLoaded?.Invoke(scene, mode);
            if (mode == LoadSceneMode.Single) activeSceneChanged?.Invoke(old, scene);
        }
    }
}
