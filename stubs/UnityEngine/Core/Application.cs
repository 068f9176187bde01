// Stands in for the Unity engine's UnityEngine.Application: data folder from ADV5_DATA, platform (the game's Android build), identifier, frame rate, Quit and OpenURL.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("ADV5_DATA");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "adv5-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string identifier => "com.alsanor.adv5";
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        // Set by Quit; the frame ends with OnApplicationQuit (Engine.HasQuit), and the player then exits.
        public static bool isQuitting { get; private set; }

        public static void SetStackTraceLogType(LogType logType, StackTraceLogType stackTraceType) { }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerPrefs.Save();
            isQuitting = true;
        }

        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        // Raised by Debug.LogError and Debug.LogException, as the engine raises it for the errors it logs or catches.
        public static event LogCallback logMessageReceived;

        internal static void Raise(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        internal static void Reset()
        {
            isQuitting = false;
            logMessageReceived = null;
        }
    }

    // Unity's SystemLanguage, numbered as in the engine.
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }
}
