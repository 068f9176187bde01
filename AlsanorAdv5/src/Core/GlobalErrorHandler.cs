using System;
using System.Threading.Tasks;
using Alsanor.Adv5.Services;
using UnityEngine;
using Log = NLog.Log;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Catches the exceptions that nothing else handles, and those that the engine caught and
    /// logged (a failed routine or callback of a behaviour), logs them and reports them to the error
    /// analytics. One shared instance; Dispose (on a hard reload) stops it, and the next Instance
    /// is a fresh one that must be injected and initialised again.
    /// </summary>
    public class GlobalErrorHandler : IDisposable
    {
        private static readonly Log Log = NLog.Log.Logger<GlobalErrorHandler>();

        private static GlobalErrorHandler instance;

        private bool initialized;

        [Inject]
        public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }

        public static GlobalErrorHandler Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GlobalErrorHandler();
                }
                return instance;
            }
        }

        public void Init()
        {
            if (initialized)
            {
                return;
            }

            initialized = true;
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            TaskScheduler.UnobservedTaskException += OnUnobservedTaskException;
            Application.logMessageReceived += OnLogMessageReceived;
        }

        /// <summary>
        /// Logs the exception and hands it to the error analytics, once it is ready.
        /// </summary>
        public void HandleException(Exception exception)
        {
            Log.Error("Unhandled exception: {0}", exception);
            if (ErrorAnalyticsService != null && ErrorAnalyticsService.IsInitialized())
            {
                ErrorAnalyticsService.ReportException(exception);
            }
        }

        public void Dispose()
        {
            if (initialized)
            {
                AppDomain.CurrentDomain.UnhandledException -= OnUnhandledException;
                TaskScheduler.UnobservedTaskException -= OnUnobservedTaskException;
                Application.logMessageReceived -= OnLogMessageReceived;
                initialized = false;
            }

            if (instance == this)
            {
                instance = null;
            }
        }

        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            var exception = args.ExceptionObject as Exception;
            if (exception != null)
            {
                HandleException(exception);
            }
        }

        private void OnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs args)
        {
            HandleException(args.Exception);
        }

        /// <summary>
        /// The engine logs what it caught as an exception; the errors it logs (the report's own
        /// among them) are not exceptions.
        /// </summary>
        private void OnLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Exception)
            {
                HandleException(new LoggedException(condition, stackTrace));
            }
        }

        /// <summary>
        /// An exception as the engine's log gives it: its text ("Type: message") and stack trace.
        /// </summary>
        private class LoggedException : Exception
        {
            private readonly string stackTrace;

            public LoggedException(string condition, string stackTrace) : base(condition)
            {
                this.stackTrace = stackTrace;
            }

            public override string StackTrace
            {
                get { return stackTrace; }
            }
        }
    }
}
