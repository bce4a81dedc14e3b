// Stand-in for Unity's engine services: Application (paths, quit, URLs), Screen (stored values), Debug and
// print (to the console and UnityStandIn.Lecteur.Journal), Input (scripted through UnityStandIn.Entrees),
// SystemInfo, GUIUtility.systemCopyBuffer (in memory), constants, and the inspector attributes (markers;
// RequireComponent is honoured by AddComponent).
#pragma warning disable CS0067, CS0660, CS0661, CS0626, CS0824, CS8981
using System;
using System.Collections.Generic;
using System.IO;
using UnityStandIn;

namespace UnityEngine
{
    /// <summary>
    /// Static members here hold settable defaults or fixed values, while Debug writes through
    /// Lecteur, Input reads Entrees, and Quit and CancelQuit set flags on Moteur.
    /// </summary>
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum SystemLanguage { French = 14, English = 10, Unknown = 43 }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public class Application
    {
        protected Application() { }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event Func<bool> wantsToQuit;
        public static event Action quitting;

        internal static void SignalerLog(string texte, string pile, LogType type) => logMessageReceived?.Invoke(texte, pile, type);

        static string s_Persistant;
        static string Dossier(string variable, string sousDossier)
        {
            string d = Environment.GetEnvironmentVariable(variable);
            if (string.IsNullOrEmpty(d)) d = Path.Combine(Path.GetTempPath(), "UnityStandIn", sousDossier);
            Directory.CreateDirectory(d);
            return d.Replace('\\', '/').TrimEnd('/');
        }

        // UNITY_PERSISTENT_DATA_PATH, else a folder under the temp directory (created).
        public static string persistentDataPath => s_Persistant ??= Dossier("UNITY_PERSISTENT_DATA_PATH", "persistentDataPath");
        /// <summary>
        /// dataPath is the persistent data folder here, so streamingAssetsPath lies under it too,
        /// unlike Unity, where dataPath is the game's own data folder.
        /// </summary>
        public static string dataPath => persistentDataPath;
        public static string temporaryCachePath => Dossier("UNITY_TEMPORARY_CACHE_PATH", "temporaryCachePath");
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static string absoluteURL => "";
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static bool isFocused => true;
        public static bool runInBackground { get; set; } = true;
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get; set; } = "1.0";
        public static string productName { get; set; } = "";
        public static string companyName { get; set; } = "";
        public static string identifier { get; set; } = "";
        public static string unityVersion => "2021.3.0f1";
        /// <summary>
        /// Fixed to French, unlike Unity, which reports the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.French;
        public static string loadedLevelName => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        public static void Quit() => Quit(0);
        public static void Quit(int exitCode)
        {
            if (wantsToQuit != null)
                foreach (Func<bool> f in wantsToQuit.GetInvocationList())
                    if (!f()) return;
            Moteur.Quitter(exitCode);
            if (Moteur.s_QuitDemande) quitting?.Invoke();
        }
        [Obsolete("CancelQuit is deprecated. Use the wantsToQuit event instead.")]
        public static void CancelQuit() { Moteur.s_QuitAnnule = true; }

        /// <summary>
        /// Only logs the URL and opens nothing, unlike Unity, which hands it to the system browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("[Application.OpenURL] " + url);

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name) => UnityEngine.SceneManagement.SceneManager.LoadScene(name);
        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(int index) => UnityEngine.SceneManagement.SceneManager.LoadScene(index);
    }

    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public class Screen
    {
        protected Screen() { }
        static int s_Largeur = 1920, s_Hauteur = 1080;

        public static int width => s_Largeur;
        public static int height => s_Hauteur;
        public static float dpi { get; set; } = 96f;
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static Resolution currentResolution => new Resolution { width = s_Largeur, height = s_Hauteur, refreshRate = 60 };
        /// <summary>
        /// Only the current resolution is listed, unlike Unity, which lists every mode the monitor
        /// supports.
        /// </summary>
        public static Resolution[] resolutions => new[] { currentResolution };
        public static Rect safeArea => new Rect(0, 0, s_Largeur, s_Hauteur);

        /// <summary>
        /// The new size shows in width and height at once, unlike Unity, where the switch takes
        /// effect at the end of the frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Largeur = width;
            s_Hauteur = height;
            fullScreen = fullscreen;
        }
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            SetResolution(width, height, fullscreenMode != FullScreenMode.Windowed);
            fullScreenMode = fullscreenMode;
        }
    }

    public class SleepTimeout
    {
        protected SleepTimeout() { }
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public class SystemInfo
    {
        protected SystemInfo() { }
        public static int processorCount { get; set; } = Environment.ProcessorCount;
        /// <summary>
        /// Memory sizes are fixed defaults here rather than measured as in Unity.
        /// </summary>
        public static int systemMemorySize { get; set; } = 8192;
        public static int graphicsMemorySize { get; set; } = 1024;
        public static string deviceUniqueIdentifier { get; set; } = "standin-" + Environment.MachineName.ToLowerInvariant();
        public static string deviceName { get; set; } = Environment.MachineName;
        public static string deviceModel { get; set; } = "PC";
        public static string operatingSystem { get; set; } = Environment.OSVersion.ToString();
        public static string processorType { get; set; } = "x64";
    }

    public class GUIUtility
    {
        protected GUIUtility() { }
        public static string systemCopyBuffer { get; set; } = "";
    }

    public static class Debug
    {
        public static bool isDebugBuild => true;

        static void Ecrire(LogType type, object message, string pile = "")
        {
            string texte = message == null ? "Null" : message.ToString();
            string ligne = type == LogType.Log ? texte : "[" + type + "] " + texte;
            if (Lecteur.EcrireConsole)
            {
                if (type == LogType.Log) Console.Out.WriteLine(ligne); else Console.Error.WriteLine(ligne);
            }
            Lecteur.Publier(ligne);
            Application.SignalerLog(texte, pile, type);
        }

        public static void Log(object message) => Ecrire(LogType.Log, message);
        public static void Log(object message, Object context) => Ecrire(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Ecrire(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Ecrire(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Ecrire(LogType.Warning, message);
        public static void LogWarningFormat(string format, params object[] args) => Ecrire(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Ecrire(LogType.Error, message);
        public static void LogError(object message, Object context) => Ecrire(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Ecrire(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) => Ecrire(LogType.Exception, exception?.GetType().Name + ": " + exception?.Message + "\n" + exception?.StackTrace, exception?.StackTrace ?? "");
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void Assert(bool condition) { if (!condition) Ecrire(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Ecrire(LogType.Assert, message); }
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public class Input
    {
        protected Input() { }

        /// <summary>
        /// Mouse buttons do not count toward anyKey here, though they do for anyKeyDown; in Unity
        /// both include them.
        /// </summary>
        public static bool anyKey => Entrees.ToucheMaintenue.Count > 0 || Entrees.ToucheEnfoncee.Count > 0;
        public static bool anyKeyDown => Entrees.ToucheEnfoncee.Count > 0 || Entrees.BoutonSourisEnfonce.Count > 0;
        public static Vector3 mousePosition => Entrees.PositionSouris;
        public static Vector2 mouseScrollDelta => Entrees.DefilementSouris;
        public static string inputString => Entrees.TexteSaisi ?? "";
        public static int touchCount => 0;
        public static bool touchSupported => false;
        public static bool mousePresent => true;

        public static bool GetKeyDown(KeyCode key) => Entrees.ToucheEnfoncee.Contains(key);
        /// <summary>
        /// An unknown or empty key name gives false here, unlike Unity, which throws an
        /// ArgumentException.
        /// </summary>
        public static bool GetKeyDown(string name) => Code(name) is KeyCode k && GetKeyDown(k);
        public static bool GetKey(KeyCode key) => Entrees.ToucheMaintenue.Contains(key) || Entrees.ToucheEnfoncee.Contains(key);
        public static bool GetKey(string name) => Code(name) is KeyCode k && GetKey(k);
        /// <summary>
        /// Always false, so key releases are never reported, unlike Unity.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetKeyUp(string name) => false;
        /// <summary>
        /// Returns the same as GetMouseButtonDown, whereas in Unity GetMouseButton is true on every
        /// frame the button is held and GetMouseButtonDown only on the frame it goes down.
        /// </summary>
        public static bool GetMouseButton(int button) => Entrees.BoutonSourisEnfonce.Contains(button);
        public static bool GetMouseButtonDown(int button) => Entrees.BoutonSourisEnfonce.Contains(button);
        public static bool GetMouseButtonUp(int button) => Entrees.BoutonSourisRelache.Contains(button);
        public static float GetAxis(string axisName) => Entrees.Axes.TryGetValue(axisName, out float v) ? v : 0f;
        /// <summary>
        /// Same value as GetAxis, while Unity's GetAxis smooths keyboard axes and GetAxisRaw does
        /// not.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        /// <summary>
        /// Always false, unlike Unity, which reads the buttons set in the Input Manager.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => false;
        public static bool GetButton(string buttonName) => false;

        static KeyCode? Code(string nom)
        {
            if (string.IsNullOrEmpty(nom)) return null;
            switch (nom.ToLowerInvariant())
            {
                case "enter": return KeyCode.KeypadEnter;
                case "return": return KeyCode.Return;
                case "esc": case "escape": return KeyCode.Escape;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
            }
            if (nom.Length == 1 && char.IsDigit(nom[0])) return KeyCode.Alpha0 + (nom[0] - '0');
            return Enum.TryParse(nom.Replace(" ", ""), true, out KeyCode k) ? k : (KeyCode?)null;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39,
        LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329
    }

    // ---- attributes (markers) ----

    public abstract class PropertyAttribute : Attribute
    {
        protected PropertyAttribute() { }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class TextAreaAttribute : PropertyAttribute
    {
        public TextAreaAttribute() { }
        /// <summary>
        /// The line counts are dropped, unlike Unity, which keeps them in minLines and maxLines.
        /// </summary>
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute() { }
        /// <summary>
        /// The height is dropped, unlike Unity, which keeps it in the height field.
        /// </summary>
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class SerializeField : Attribute
    {
        public SerializeField() { }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class HideInInspector : Attribute
    {
        public HideInInspector() { }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;
        public Type m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ExecuteInEditMode : Attribute
    {
        public ExecuteInEditMode() { }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ExecuteAlways : Attribute
    {
        public ExecuteAlways() { }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class DisallowMultipleComponent : Attribute
    {
        public DisallowMultipleComponent() { }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
        public AddComponentMenu(string menuName, int order) { }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeOnLoadMethodAttribute() { }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = false)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        /// <summary>
        /// The old name is dropped, unlike Unity, which keeps it in oldName.
        /// </summary>
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
