/*
 * Wraps the static ErrorAnalytics SDK. Init starts the SDK with the current AppEnvironment's game
 * id and a host created under the name ErrorAnalyticsHost, then records a first breadcrumb.
 * Breadcrumbs get a UTC timestamp and are dropped while the SDK reports that it is not
 * initialized. The report methods call SBSErrorReporter and Unity's console without checking
 * initialization. Exceptions go out at Fatal severity, while network errors and warnings go out at
 * Warning severity with their metadata attached.
 */
using System;
using NLog;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Services.ErrorAnalytics;

namespace Alsanor.Adv5.Services
{
    public class SBSErrorAnalyticsService : IErrorAnalyticsService
    {
        private const string GameObjectName = "ErrorAnalyticsHost";
        private readonly Log Log = Log.Logger<SBSErrorAnalyticsService>();

        public SBSErrorAnalyticsService()
        {
        }

        public void Init()
        {
            ErrorAnalytics.Init(AppEnvironment.GetCurrent().ErrorAnalyticsGameId, 50, false, SDKHostUtil.CreateHost(SBSErrorAnalyticsService.GameObjectName), false);
            // Sent only after ErrorAnalytics.Init, so it passes the initialization check in
            // AddBreadcrumb when the SDK reports ready.
            AddBreadcrumb("init EA");
        }

        public bool IsInitialized()
        {
            return ErrorAnalytics.isInitialized;
        }
            
        public void UpdateUserInfo(string deviceId, string userId)
        {
            ErrorAnalytics.UpdateSbsInfo(deviceId, userId);
        }

        public void AddBreadcrumb(string breadcrumb)
        {
            if (IsInitialized())
            {
                // The timestamp uses DateTime's default string form in the current culture,
                // producing "[time] init EA" for the first breadcrumb.
                string message = string.Format("[{0}] {1}", DateTime.UtcNow, breadcrumb);
                // The message is passed inside an array as the format argument for the {0}
                // placeholder.
                Log.Info("add breadcrumb: {0}", new []{message});
                ErrorAnalytics.AddBreadcrumb(message);
            }
        }

        public void NotifyStart()
        {
            ErrorAnalytics.NotifyStart();
        }

        public void ReportException(Exception exception)
        {
            // The message and stack trace are sent to the reporter and also written to Unity's
            // error log.
            SBSErrorReporter.Log(ErrorAnalytics.LogSeverity.Fatal, exception.Message, exception.StackTrace);
            UnityEngine.Debug.LogErrorFormat("{0}\n{1}", exception.Message, exception.StackTrace);
        }

        public void ReportNetworkError(CustomNetworkException exception)
        {
            // The exception's own Metadata is forwarded with the report.
            SBSErrorReporter.Log(ErrorAnalytics.LogSeverity.Warning, exception.Message, exception.StackTrace, exception.Metadata);
            UnityEngine.Debug.LogWarningFormat("{0}\n{1}", exception.Message, exception.StackTrace);
        }

        public void ReportWarning(string message, Dictionary<string, object> metadata = null)
        {
            // Warnings carry no exception, so an empty stack trace is passed along with the
            // optional caller metadata, which may be null.
            SBSErrorReporter.Log(ErrorAnalytics.LogSeverity.Warning, message, string.Empty, metadata);
            UnityEngine.Debug.LogWarningFormat("{0}", message);
        }
    }

}
