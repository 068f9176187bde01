/*
 * Registers the Android device for Google Cloud Messaging push and hands the token and incoming
 * notifications to the shared PushNotificationService logic. The token arrives once through
 * OnRegistrationSucceeded and reaches UpdateToken on the main thread.
 */
using System.Collections.Generic;
using Prime31;
using Alsanor.Adv5.Core;
using Alsanor.Core.ThreadSafe;

namespace Alsanor.Adv5.Services
{
    public class AndroidPushNotificationService : PushNotificationService
    {
        public AndroidPushNotificationService() { }

        public override void Init()
        {
            base.Init();
            // The handler is subscribed before register is called, so it is already attached when
            // registration reports its token.
            GoogleCloudMessagingManager.registrationSucceededEvent += OnRegistrationSucceeded;
            GoogleCloudMessaging.register(NotificationConstants.FirebaseCloudMessagingSenderId);
            FetchStartNotification();
        }

        public override void Dispose()
        {
            GoogleCloudMessagingManager.registrationSucceededEvent -= OnRegistrationSucceeded;
            base.Dispose();
        }

        private void OnRegistrationSucceeded(string token)
        {
            // The handler unsubscribes itself, so later registration events are not handled again.
            GoogleCloudMessagingManager.registrationSucceededEvent -= OnRegistrationSucceeded;

            // as event is executed on non unity main thread, we need to do Firebase related stuff on main thread.
            Alsanor.Core.ThreadSafe.Scheduler.ExecuteOnMainThread(() => { UpdateToken(token); });
        }

        private void FetchStartNotification()
        {
            // Removing before adding keeps exactly one subscription even if this runs more than
            // once, since removing a handler that is not attached does nothing.
            GoogleCloudMessagingManager.notificationReceivedEvent -= OnNotificationReceived;
            GoogleCloudMessagingManager.notificationReceivedEvent += OnNotificationReceived;
        }

        private void OnNotificationReceived(Dictionary<string, object> dictionary)
        {
            UpdateNotificationTracking(dictionary);
        }
    }
}
