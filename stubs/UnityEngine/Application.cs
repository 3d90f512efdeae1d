// Plain stand-in for the Unity engine: Application (a Linux player; data folder from GAME_DATA_DIR).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20,
        PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32, Lumin = 33, Stadia = 34
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
        Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
        Greek = 16, Hebrew = 17, Hugarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22,
        Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29,
        Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
        Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42,
        Hungarian = 18
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum ApplicationInstallMode { Unknown = 0, Store = 1, DeveloperBuild = 2, Adhoc = 3, Enterprise = 4, Editor = 5 }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public class Application
    {
        private static string dataDir;
        internal static bool isFocusedValue = true;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void LowMemoryCallback();

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event LowMemoryCallback lowMemory;
        public static event Action<bool> focusChanged;
        public static event Func<bool> wantsToQuit;
        public static event Action quitting;

        static Application()
        {
            Debug.MessageLogged += (type, text) =>
            {
                LogCallback h = logMessageReceived;
                // The stack trace passed to both events is always empty here, while Unity passes
                // the message's stack trace. The threaded event also fires on this same call, not
                // on the thread that logged.
                if (h != null) h(text, "", type);
                LogCallback t = logMessageReceivedThreaded;
                if (t != null) t(text, "", type);
            };
        }

        /// <summary>Folder for PlayerPrefs and persistentDataPath: GAME_DATA_DIR, else ./GameData.</summary>
        public static string DataDirectory
        {
            get
            {
                if (dataDir == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                    dataDir = Path.GetFullPath(string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "GameData") : env);
                    Directory.CreateDirectory(dataDir);
                }
                return dataDir;
            }
        }

        internal static void ResetState()
        {
            dataDir = null;
            isFocusedValue = true;
            targetFrameRate = -1;
            runInBackground = false;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            systemLanguage = SystemLanguage.English;
            OpenedUrls.Clear();
        }

        public static string persistentDataPath { get { return DataDirectory; } }
        public static string temporaryCachePath
        {
            get { string p = Path.Combine(DataDirectory, "Cache"); Directory.CreateDirectory(p); return p; }
        }
        /// <summary>
        /// Unity's player returns the game's data folder next to the executable; this stub gives
        /// the program's base directory instead.
        /// </summary>
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        /// <summary>
        /// Always empty here; Unity returns the path of the player's log file.
        /// </summary>
        public static string consoleLogPath { get { return ""; } }

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static bool isConsolePlatform { get { return false; } }
        /// <summary>
        /// Fixed at true here; Unity reports true only when the player runs in batch mode.
        /// </summary>
        public static bool isBatchMode { get { return true; } }
        public static bool isFocused { get { return isFocusedValue; } }
        public static bool genuine { get { return true; } }
        public static bool genuineCheckAvailable { get { return false; } }
        public static string version { get; set; } = "1.0.0";
        public static string unityVersion { get { return "2019.4.0f1"; } }
        public static string identifier { get; set; } = "com.galralio.powerminers";
        public static string bundleIdentifier { get { return identifier; } }
        public static string productName { get; set; } = "Power Miners";
        public static string companyName { get; set; } = "GalraLio";
        public static string cloudProjectId { get { return ""; } }
        public static string buildGUID { get { return "00000000000000000000000000000000"; } }
        public static ApplicationInstallMode installMode { get { return ApplicationInstallMode.Store; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

        /// <summary>URLs passed to OpenURL since the last Reset (stand-in's own record).</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static void OpenURL(string url)
        {
            // This stub only records and logs the URL, while Unity hands it to the system to open.
            OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit() { Quit(0); }

        /// <summary>
        /// This stub ignores exitCode and does not end the process as Unity does. After no
        /// wantsToQuit handler cancels, it only sets EngineLoop.QuitRequested and raises quitting.
        /// </summary>
        public static void Quit(int exitCode)
        {
            Func<bool> w = wantsToQuit;
            if (w != null)
                foreach (Func<bool> f in w.GetInvocationList())
                    if (!f()) return;
            EngineLoop.QuitRequested = true;
            Action q = quitting;
            if (q != null) q();
        }

        public static bool CanStreamedLevelBeLoaded(string levelName) { return true; }
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod) { return false; }
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);
    }
}
