// Stand-in for the Unity engine (UnityEngine): Time, Debug, Application, Input and KeyCode, AsyncOperation.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, realtimeD;
        public static float time => (float)timeD;
        public static float deltaTime { get; private set; }
        public static float unscaledTime => (float)realtimeD;
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup => (float)realtimeD;
        public static double realtimeSinceStartupAsDouble => realtimeD;
        public static double timeAsDouble => timeD;
        public static float timeSinceLevelLoad => (float)(timeD - levelLoad);
        internal static double levelLoad;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// fixedTime equals time and smoothDeltaTime equals deltaTime, unlike Unity, where
        /// fixedTime is the time of the last FixedUpdate and smoothDeltaTime is a smoothed average.
        /// </summary>
        public static float fixedTime => time;
        public static float smoothDeltaTime => deltaTime;
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt; deltaTime = dt * timeScale;
            timeD += deltaTime; realtimeD += dt; frameCount++;
        }
        internal static void ResetTime() { timeD = realtimeD = levelLoad = 0; deltaTime = unscaledDeltaTime = 0; frameCount = 0; timeScale = 1; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static bool isDebugBuild => true;
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void LogAssertion(object message) => LogError(message);
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English = 10, Korean = 23, Unknown = 42 }

    public static class Application
    {
        static string dataDir;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => false;
        public static bool isFocused => true;
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string version => Environment.GetEnvironmentVariable("UNITY_APP_VERSION") ?? "1.0";
        public static string productName => "QuavoRix";
        public static string companyName => "DefaultCompany";
        public static string identifier => "com.DefaultCompany.QuavoRix";
        public static string unityVersion => "2020.3";
        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string dataPath => AppContext.BaseDirectory;
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string temporaryCachePath => Path.GetTempPath();
        public static string persistentDataPath
        {
            get
            {
                if (dataDir != null) return dataDir;
                var d = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(d)) d = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), companyName, productName);
                Directory.CreateDirectory(d);
                return dataDir = d;
            }
        }
        public static void Quit() => EngineLoop.QuitNow();
        /// <summary>
        /// The exit code is dropped, unlike Unity, where a standalone player exits with it.
        /// </summary>
        public static void Quit(int exitCode) => EngineLoop.QuitNow();
        public static void CancelQuit() => EngineLoop.quitRequested = false;
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); EngineLoop.urlOpener?.Invoke(url); }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; } = true;
        public float progress => isDone ? 1 : 0;
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => EngineLoop.keysNow.Contains(key);
        /// <summary>
        /// The Down and any-Down queries are true on every frame a key or button is held, not only
        /// on the first frame as in Unity; the Up queries always give false, and mousePosition,
        /// touchCount, inputString and GetAxis give fixed empty values.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => EngineLoop.keysNow.Contains(key);
        public static bool GetKeyUp(KeyCode key) => false;
        public static bool GetMouseButton(int button) => EngineLoop.keysNow.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => EngineLoop.keysNow.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => false;
        public static bool anyKey => EngineLoop.keysNow.Count > 0;
        public static bool anyKeyDown => EngineLoop.keysNow.Count > 0;
        public static Vector3 mousePosition => Vector3.zero;
        public static int touchCount => 0;
        public static string inputString => "";
        public static float GetAxis(string axisName) => 0;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote, Hash, Dollar, Percent, Ampersand, Quote, LeftParen, RightParen, Asterisk, Plus, Comma, Minus, Period, Slash,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon, Less, Equals, Greater, Question, At,
        LeftBracket = 91, Backslash, RightBracket, Caret, Underscore, BackQuote,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }
}
