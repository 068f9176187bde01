/*
 * Push notification service that does nothing: every method is empty, and TrackingParameters has
 * no entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
    public class NullPushNotificationService : IPushNotificationService
    {
        public Dictionary<string, object> TrackingParameters
        {
            // A fresh empty dictionary is built on each read, so a caller changing it affects no
            // other reader.
            get { return new Dictionary<string, object>(); }
        }

        public void Dispose()
        {
        }

        public void Init()
        {
        }

        public void UpdateLanguage()
        {
        }

        public void Send(string receiverSbsUserId, string templateId)
        {
        }

        public void Send(string receiverSbsUserId, string templateId, Dictionary<string, string> vars)
        {
        }
    }
}
