// Stand-in for Prime31's Google Cloud Messaging plug-in: register is recorded in Calls and succeeds with the
// device's push token, as the plug-in reports it; tests hand another token or a notification to the subscribers
// with the StandIn methods.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public static class GoogleCloudMessaging
    {
        public static readonly List<string> Calls = new List<string>();

        public static void register(string gcmSenderId)
        {
            Calls.Add("register " + gcmSenderId);
            Console.WriteLine("[GoogleCloudMessaging] register " + gcmSenderId);
            GoogleCloudMessagingManager.StandInRegistrationSucceeded(Firebase.Messaging.DevicePushToken.Get());
        }
    }

    public static class GoogleCloudMessagingManager
    {
        public static event Action<string> registrationSucceededEvent;

        public static event Action<Dictionary<string, object>> notificationReceivedEvent;

        /// <summary>Stand-in only: reports a successful registration with the given token.</summary>
        public static void StandInRegistrationSucceeded(string registrationId)
        {
            registrationSucceededEvent?.Invoke(registrationId);
        }

        /// <summary>Stand-in only: delivers a notification's payload.</summary>
        public static void StandInNotificationReceived(Dictionary<string, object> data)
        {
            notificationReceivedEvent?.Invoke(data);
        }
    }
}
