// Stands in for NLog for Unity's DebugLogAppender (NLog.Unity): hands every message on to the engine's Debug log, warnings and errors as such.
using UnityEngine;

namespace NLog.Unity
{
    public class DebugLogAppender : AppenderBehaviour
    {
        protected override void Send(Logger logger, LogLevel logLevel, string message)
        {
            var line = logger.name + ": " + message;
            if (logLevel >= LogLevel.Error) UnityEngine.Debug.LogError(line);
            else if (logLevel == LogLevel.Warn) UnityEngine.Debug.LogWarning(line);
            else UnityEngine.Debug.Log(line);
        }
    }
}
