// Stands in for NLog for Unity's Logger (NLog): a named logger that formats messages and hands them to LoggerFactory's appenders.
using System;

namespace NLog
{
    public class Logger
    {
        public Logger(string name)
        {
            this.name = name;
        }

        public string name { get; }

        public void Debug(string format, params object[] args) => Send(LogLevel.Debug, format, args);

        public void Info(string format, params object[] args) => Send(LogLevel.Info, format, args);

        public void Warn(string format, params object[] args) => Send(LogLevel.Warn, format, args);

        public void Error(string format, params object[] args) => Send(LogLevel.Error, format, args);

        void Send(LogLevel level, string format, params object[] args)
        {
            if (level < LoggerFactory.globalLogLevel) return;
            LoggerFactory.Send(this, level, Format(format, args));
        }

        static string Format(string format, object[] args)
        {
            if (args == null || args.Length == 0) return format ?? "null";
            try
            {
                return string.Format(format, args);
            }
            catch (FormatException)
            {
                return format + " " + string.Join(", ", args);
            }
        }
    }
}
