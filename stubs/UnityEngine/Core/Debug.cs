// Stands in for the Unity engine's UnityEngine.Debug: log lines to standard output; errors and exceptions are also
// raised as Application.logMessageReceived, as the engine raises them.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string level, object message)
        {
            var text = message is null ? "Null" : message.ToString();
            Console.Out.WriteLine(level == null ? text : level + ": " + text);
        }

        /// <summary>
        /// Log, LogFormat, LogWarning and LogWarningFormat only write to standard output in this
        /// stub and raise no Application.logMessageReceived. Unity raises that event for every log
        /// type.
        /// </summary>
        public static void Log(object message) => Write(null, message);
        /// <summary>
        /// The context object is ignored in this stub. In Unity it only sets which object the
        /// console entry points to, so the printed text is the same.
        /// </summary>
        public static void Log(object message, Object context) => Write(null, message);
        public static void LogFormat(string format, params object[] args) => Write(null, string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogWarningFormat(string format, params object[] args) => Write("Warning", string.Format(format, args));
        public static void LogError(object message) => Error(message);
        public static void LogErrorFormat(string format, params object[] args) => Error(string.Format(format, args));
        public static void LogException(Exception exception) => LogException(exception, null);

        public static void LogException(Exception exception, Object context)
        {
            Write("Exception", exception);
            Application.Raise(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        static void Error(object message)
        {
            Write("Error", message);
            Application.Raise(message is null ? "Null" : message.ToString(), Environment.StackTrace, LogType.Error);
        }
    }
}
