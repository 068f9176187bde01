// Stand-in for Prime31's Google Cloud Messaging plug-in: register is logged and succeeds with the
// device's push token, as the plug-in reports it; no notification comes to a device that isn't there.
using System;
using System.Collections.Generic;

namespace Prime31
{
    public static class GoogleCloudMessaging
    {
        public static void register(string gcmSenderId)
        {
            Console.WriteLine("[GoogleCloudMessaging] register " + gcmSenderId);
            GoogleCloudMessagingManager.StandInRegistrationSucceeded(Firebase.Messaging.DevicePushToken.Get());
        }
    }

    public static class GoogleCloudMessagingManager
    {
        public static event Action<string> registrationSucceededEvent;

        public static event Action<Dictionary<string, object>> notificationReceivedEvent
        {
            add { }
            remove { }
        }

        /// <summary>Stand-in only: reports a successful registration with the given token.</summary>
        public static void StandInRegistrationSucceeded(string registrationId)
        {
            registrationSucceededEvent?.Invoke(registrationId);
        }
    }
}
