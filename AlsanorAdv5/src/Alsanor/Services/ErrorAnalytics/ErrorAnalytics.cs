using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Alsanor.Coroutines;
using Alsanor.Services.ErrorAnalytics.Internal;
using Alsanor.Services.ErrorAnalytics.Payload.Information;

namespace Alsanor.Services.ErrorAnalytics
{
    /// <summary>
    /// Error reporting of the SBS SDK. Errors are stored as reports with the latest breadcrumbs
    /// and the signed-in user, then delivered to the error service in the background (or at once
    /// when asked to at Init); a report that could not be delivered stays stored for the next try.
    /// </summary>
    public static class ErrorAnalytics
    {
        public enum LogSeverity
        {
            Info,
            Warning,
            Error,
            Fatal
        }

        private static readonly List<string> breadcrumbs = new List<string>();
        private static int maxBreadcrumbs;
        private static bool logReports;
        private static bool deliverImmediately;
        private static Sbs sbsInfo;
        private static Reporter reporter;
        private static Future background;

        public static bool isInitialized { get; private set; }

        /// <param name="logReports">Also write every stored report to the log.</param>
        /// <param name="host">The object whose life the background delivery follows.</param>
        /// <param name="sendImmediately">Deliver each report as soon as it is stored.</param>
        public static void Init(string gameId, int breadcrumbLimit, bool logReports, GameObject host, bool sendImmediately)
        {
            maxBreadcrumbs = breadcrumbLimit;
            ErrorAnalytics.logReports = logReports;
            deliverImmediately = sendImmediately;
            sbsInfo = new Sbs { GameId = gameId };
            breadcrumbs.Clear();
            reporter = new Reporter(gameId);
            isInitialized = true;

            if (background != null)
            {
                background.Cancel();
            }
            background = Alsanor.Coroutines.Coroutines.Start(reporter.DeliverReportsInBackground(), new ActiveHostToken(host));
        }

        public static void UpdateSbsInfo(string deviceId, string userId)
        {
            if (sbsInfo == null)
            {
                return;
            }
            sbsInfo.DeviceId = deviceId;
            sbsInfo.UserId = userId;
        }

        /// <summary>
        /// Keeps the latest breadcrumbs, up to the limit given at Init.
        /// </summary>
        public static void AddBreadcrumb(string message)
        {
            breadcrumbs.Add(message);
            if (breadcrumbs.Count > maxBreadcrumbs)
            {
                breadcrumbs.RemoveRange(0, breadcrumbs.Count - maxBreadcrumbs);
            }
        }

        public static void NotifyStart()
        {
            if (!isInitialized)
            {
                return;
            }
            var payload = JsonConvert.SerializeObject(new Dictionary<string, object> { { "breadcrumbs", breadcrumbs } });
            Run(reporter.ReportStart(payload, sbsInfo, App.Current(), sbsInfo.UserId));
        }

        public static void StoreAndForwardError(string errorClass, string errorMessage, string stackTrace, List<StackTraceElement> stackTraceElements, LogSeverity severity, Dictionary<string, object> metaData)
        {
            if (!isInitialized)
            {
                return;
            }
            var report = new Dictionary<string, object>
            {
                { "error_class", errorClass },
                { "error_message", errorMessage },
                { "stack_trace", stackTrace },
                { "stack_trace_elements", stackTraceElements },
                { "severity", severity.ToString() },
                { "breadcrumbs", new List<string>(breadcrumbs) },
                { "meta_data", LimitMetaData(metaData) }
            };
            var payload = JsonConvert.SerializeObject(report);
            if (logReports)
            {
                Debug.Log("error report: " + payload);
            }
            Run(reporter.ReportError(payload, sbsInfo, App.Current(), sbsInfo.UserId));
        }

        private static void Run(System.Collections.IEnumerator store)
        {
            var routine = deliverImmediately ? store.ContinueWith(() => reporter.DeliverPending()) : store;
            routine.Catch(e => Debug.LogWarning("error report not stored: " + e.Message)).Start();
        }

        /// <summary>
        /// Metadata that serializes larger than the limit is replaced by an overflow marker.
        /// </summary>
        private static Dictionary<string, object> LimitMetaData(Dictionary<string, object> metaData)
        {
            var data = metaData ?? new Dictionary<string, object>();
            if (JsonConvert.SerializeObject(data).Length <= Constants.MaxMetaDataSize)
            {
                return data;
            }
            return new Dictionary<string, object> { { Constants.MetaKeyOverflowError, true } };
        }

        /// <summary>
        /// Ends the background delivery with its host object.
        /// </summary>
        private class ActiveHostToken : ICancellationToken
        {
            private readonly GameObject host;
            private readonly bool hasHost;

            public ActiveHostToken(GameObject host)
            {
                this.host = host;
                hasHost = !ReferenceEquals(host, null);
            }

            public bool IsCanceled
            {
                get { return hasHost && host == null; }
            }
        }
    }
}
