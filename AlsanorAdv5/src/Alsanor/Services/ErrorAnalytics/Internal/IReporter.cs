/*
 * Reporter that extends IConsumer. It returns enumerators for reporting a start or an error, each
 * taking a payload, Sbs and App info and a custom user id, and one more for delivering reports in
 * the background.
 */
using System.Collections;
using Alsanor.Services.ErrorAnalytics.Payload.Information;
using Alsanor.Services.TrackingCore.Networking;

namespace Alsanor.Services.ErrorAnalytics.Internal
{
    public interface IReporter : IConsumer
    {
        IEnumerator ReportStart(string payload, Sbs sbsInfo, App appInfo, string customUserId);
        IEnumerator ReportError(string payload, Sbs sbsInfo, App appInfo, string customUserId);
        IEnumerator DeliverReportsInBackground();
    }
}
