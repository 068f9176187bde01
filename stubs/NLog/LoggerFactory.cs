// Stands in for NLog for Unity's LoggerFactory (NLog): the loggers by name, the global log level and the appenders that every message goes to.
using System;
using System.Collections.Generic;

namespace NLog
{
    public delegate void LogDelegate(Logger logger, LogLevel logLevel, string message);

    public static class LoggerFactory
    {
        static readonly object gate = new object();
        static readonly Dictionary<string, Log> loggers = new Dictionary<string, Log>();
        static LogDelegate appenders = WriteToConsole;

        /// <summary>Messages below this level are dropped.</summary>
        public static LogLevel globalLogLevel = LogLevel.Full;

        public static Log GetLogger(string name)
        {
            lock (gate)
            {
                if (!loggers.TryGetValue(name, out var logger))
                    loggers[name] = logger = new Log(name);
                return logger;
            }
        }

        public static void AddAppender(LogDelegate appender)
        {
            lock (gate) appenders += appender;
        }

        public static void RemoveAppender(LogDelegate appender)
        {
            lock (gate) appenders -= appender;
        }

        internal static void Send(Logger logger, LogLevel level, string message)
        {
            LogDelegate current;
            lock (gate) current = appenders;
            current?.Invoke(logger, level, message);
        }

        /// <summary>The default appender: every message to standard output.</summary>
        static void WriteToConsole(Logger logger, LogLevel level, string message)
        {
            Console.WriteLine("[" + level.ToString().ToUpperInvariant() + "] " + logger.name + ": " + message);
        }
    }
}
