/*
 * Disposable push notification service with Init, a language update and tracking parameters. Send
 * addresses a receiverSbsUserId by template id, optionally with string variables.
 */
using System;
using System.Collections.Generic;
using Alsanor.Services.Tracking.Parameters;

namespace Alsanor.Adv5.Services
{
    public interface IPushNotificationService : IDisposable
    {
        Dictionary<string, object> TrackingParameters { get; }

        void Init();

        void UpdateLanguage();

        void Send(string receiverSbsUserId, string templateId);

        void Send(string receiverSbsUserId, string templateId, Dictionary<string, string> vars);
    }
}
