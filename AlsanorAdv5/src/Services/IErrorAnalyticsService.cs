/*
 * Error reporting service with Init and IsInitialized. It records breadcrumbs, user info and a
 * start notice, and reports exceptions, network errors as CustomNetworkException, and warnings
 * whose optional metadata defaults to null.
 */
using System;
using System.Collections.Generic;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public interface IErrorAnalyticsService
    {
        void Init();

        void AddBreadcrumb(string breadcrumb);

        bool IsInitialized();

        void UpdateUserInfo(string deviceId, string userId);

        void NotifyStart();

        void ReportException(Exception exception);

        void ReportNetworkError(CustomNetworkException exception);

        void ReportWarning(string message, Dictionary<string, object> metadata = null);
    }
}
