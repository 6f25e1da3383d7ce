// Stand-in for Unity's Application: paths point at folders of the working directory (the checkout when the
// host runs), log messages are raised to logMessageReceived, and Quit ends the host's loop.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum SystemLanguage { Spanish = 34, English = 10, Portuguese = 28, French = 14, German = 15, Italian = 21, Unknown = 42 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;

        /// <summary>The folder the host treats as the project's Assets folder (its data files).</summary>
        public static string dataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Temp", "persistent");
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string temporaryCachePath => Path.Combine(Directory.GetCurrentDirectory(), "Temp");
        public static string consoleLogPath => string.Empty;
        public static bool isEditor { get; set; }
        public static bool isPlaying => true;
        public static bool isFocused => true;
        public static bool isBatchMode => true;
        public static bool isMobilePlatform => false;
        public static bool isConsolePlatform => false;
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        public static SystemLanguage systemLanguage => SystemLanguage.Spanish;
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;
        public static string version { get; set; } = "1.0";
        public static string unityVersion => "2019.4";
        public static string productName { get; set; } = "Program";
        public static string companyName { get; set; } = "TellaDor";
        public static string identifier => companyName + "." + productName;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; }
        public static bool QuitRequested { get; private set; }

        /// <summary>The exit code asked for by Quit.</summary>
        public static int ExitCode { get; private set; }

        public static void Quit() => Quit(0);

        public static void Quit(int exitCode)
        {
            QuitRequested = true;
            ExitCode = exitCode;
            quitting?.Invoke();
        }

        internal static void ResetQuit()
        {
            QuitRequested = false;
            ExitCode = 0;
        }

        /// <summary>Unity's own licence check: this stand-in has no Unity Pro licence.</summary>
        public static bool HasProLicense() => false;

        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        [ThreadStatic] static bool raisingLog;

        // A message logged by a log callback is not raised to the callbacks again.
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            if (raisingLog) return;
            raisingLog = true;
            try
            {
                logMessageReceived?.Invoke(condition, stackTrace, type);
                logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
            }
            finally
            {
                raisingLog = false;
            }
        }
    }
}
