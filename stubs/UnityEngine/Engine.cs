// Stand-ins for Unity's engine services: Time, Debug, Application, PlayerPrefs (saved to a file), Input (set by the host),
// Screen, Cursor, SystemInfo, the inspector attributes, and UnityEngine.SceneManagement.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This is the sum of the frame times the host passes to Advance, not wall-clock time as in
        /// Unity, so it stands still between frames.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        public static int frameCount { get; private set; }
        /// <summary>
        /// Returns the plain deltaTime of this frame, where Unity averages deltaTime over recent
        /// frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        internal static bool inFixedTimeStep;
        public static float timeScale { get => scale; set => scale = Math.Max(0, value); }
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt; unscaledTime += dt;
            deltaTime = dt * scale; time += deltaTime;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
        /// <summary>
        /// Draws nothing in this stub (DrawLine too), unlike Unity, which shows the line in the
        /// Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
    }

    public enum RuntimePlatform { LinuxPlayer = 13 }

    public static class Application
    {
        public static string version => Environment.GetEnvironmentVariable("GAME_VERSION") ?? "1.0";
        /// <summary>
        /// A fixed name here, where Unity returns the product name from the player settings.
        /// </summary>
        public static string productName => "Game";
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        /// <summary>
        /// The working folder here, where Unity gives a per-user folder for the platform.
        /// </summary>
        public static string persistentDataPath => Directory.GetCurrentDirectory();
        /// <summary>
        /// Unity shuts the player down; this stub prints a line to standard output and only sets
        /// Player.quitRequested.
        /// </summary>
        public static void Quit() { Console.WriteLine("Application.Quit"); Player.quitRequested = true; }
        /// <summary>
        /// Prints the address to standard output instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    // Saved to a JSON file: PLAYERPREFS_FILE, or playerprefs.json in the working folder.
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> prefs;
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.json");
        static Dictionary<string, JsonElement> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
                return prefs;
            }
        }
        /// <summary>Forgets what was read, so the file is read again (a new run of the program).</summary>
        public static void Reload() { prefs = null; }
        /// <summary>
        /// Each set rewrites the whole file at once, where Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        static void Set(string key, object value) { Prefs[key] = JsonSerializer.SerializeToElement(value); Save(); }
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        LeftShift = 304, LeftControl = 306, Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        public static Vector3 mousePosition => Player.mouse;
        public static Vector2 mouseScrollDelta => new Vector2(0, Player.scroll);
        public static bool anyKeyDown => Player.AnyKeyDown;
        public static bool GetKey(KeyCode k) => Player.Key(k);
        public static bool GetKeyDown(KeyCode k) => Player.KeyDown(k);
        public static bool GetKeyUp(KeyCode k) => Player.KeyUp(k);
        public static bool GetMouseButton(int b) => Player.Button(b);
        public static bool GetMouseButtonDown(int b) => Player.ButtonDown(b);
        public static bool GetMouseButtonUp(int b) => Player.ButtonUp(b);
        // Mouse axes in Unity's units: pixels moved times 0.1; the wheel in notches.
        public static float GetAxis(string axis) => axis switch
        {
            "Mouse X" => Player.mouseDelta.x * 0.1f,
            "Mouse Y" => Player.mouseDelta.y * 0.1f,
            "Mouse ScrollWheel" => Player.scroll * 0.1f,
            _ => 0f
        };
        public static float GetAxisRaw(string axis) => GetAxis(axis);
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public struct Resolution
    {
        public int width, height;
        public int refreshRate;
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        // Kept in PlayerPrefs under the player's own keys, as the Unity player keeps them between launches.
        public static int width => PlayerPrefs.GetInt("Screenmanager Resolution Width", 1920);
        public static int height => PlayerPrefs.GetInt("Screenmanager Resolution Height", 1080);
        public static FullScreenMode fullScreenMode
        {
            get => (FullScreenMode)PlayerPrefs.GetInt("Screenmanager Fullscreen mode", (int)FullScreenMode.FullScreenWindow);
            set => PlayerPrefs.SetInt("Screenmanager Fullscreen mode", (int)value);
        }
        public static bool fullScreen { get => fullScreenMode != FullScreenMode.Windowed; set => fullScreenMode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed; }
        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
        /// <summary>
        /// Always these three sizes at 60 Hz, where Unity lists the modes the monitor supports.
        /// </summary>
        public static Resolution[] resolutions => new[] { (1280, 720), (1600, 900), (1920, 1080) }
            .Select(r => new Resolution { width = r.Item1, height = r.Item2, refreshRate = 60 }).ToArray();
        public static void SetResolution(int w, int h, FullScreenMode mode)
        {
            PlayerPrefs.SetInt("Screenmanager Resolution Width", w);
            PlayerPrefs.SetInt("Screenmanager Resolution Height", h);
            fullScreenMode = mode;
        }
        public static void SetResolution(int w, int h, bool full) => SetResolution(w, h, full ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed);
    }

    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The machine name, where Unity gives a generated identifier.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>
        /// Always 0 whatever names are given, unlike Unity, which ORs together the bits of the
        /// named layers.
        /// </summary>
        public static int GetMask(params string[] names) => 0;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// These attribute constructors drop their arguments, where Unity keeps them in public fields,
    /// such as the header text or a range's min and max.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteAlways : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type[] types;
        public RequireComponent(Type a) { types = new[] { a }; }
        public RequireComponent(Type a, Type b) { types = new[] { a, b }; }
        public RequireComponent(Type a, Type b, Type c) { types = new[] { a, b, c }; }
        public RequireComponent(Type a, Type b, Type c, Type d) { types = new[] { a, b, c, d }; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name => sceneName;
        public int buildIndex => sceneName == null ? -1 : Player.SceneIndex(sceneName);
        /// <summary>
        /// Only the active scene counts as loaded here, where Unity also counts scenes loaded
        /// additively.
        /// </summary>
        public bool isLoaded => sceneName != null && sceneName == Player.ActiveSceneName;
        public bool IsValid() => buildIndex >= 0;
        public GameObject[] GetRootGameObjects() { string n = sceneName; return Player.SceneRoots().Where(r => r.sceneName == n).ToArray(); }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseLoaded(Scene s) => sceneLoaded?.Invoke(s, LoadSceneMode.Single);
        public static int sceneCountInBuildSettings => Player.SceneCount;
        public static Scene GetActiveScene() => new Scene(Player.ActiveSceneName);
        public static Scene GetSceneByName(string name) => Player.SceneIndex(name) >= 0 ? new Scene(name) : default;
        public static Scene GetSceneByBuildIndex(int index) => new Scene(Player.SceneName(index));
        /// <summary>
        /// Changes nothing and only reports whether the scene is the active one, where Unity makes
        /// a loaded scene active.
        /// </summary>
        public static bool SetActiveScene(Scene scene) => scene.isLoaded;
        /// <summary>
        /// The mode is ignored, so an Additive load replaces the scene as a Single load does, and
        /// sceneLoaded always reports Single.
        /// </summary>
        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) => Player.RequestLoad(name, null);
        public static void LoadScene(int index, LoadSceneMode mode = LoadSceneMode.Single) => Player.RequestLoad(Player.SceneName(index), null);
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            Player.RequestLoad(name, op);
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(Player.SceneName(index), mode);
        // Single-mode loads already unload the old scene; this completes at once.
        public static AsyncOperation UnloadSceneAsync(int index) { var op = new AsyncOperation(); op.Complete(); return op; }
        public static AsyncOperation UnloadSceneAsync(string name) => UnloadSceneAsync(Player.SceneIndex(name));
    }
}

namespace UnityEngine
{
    // Only named by a `using static` line; nothing of it is used.
    public sealed class GraphicsBuffer { }
}

namespace UnityEngine.AI
{
    // Only the namespace is named by a `using` line.
    internal static class NavMesh { }
}
