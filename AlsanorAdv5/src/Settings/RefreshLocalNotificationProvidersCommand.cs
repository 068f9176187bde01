/*
 * Rebuilds the injected notification service's providers by clearing them and then initializing
 * them again, in that order.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Settings
{
    public class RefreshLocalNotificationProvidersCommand : ICommand
    {
        [Inject]
        public LocalNotificationService LocalNotificationService
        {
            // The getter is private, so outside code can only set the service.
            private get;
            set;
        }

        public void Execute()
        {
            LocalNotificationService.ClearProviders();
            LocalNotificationService.InitProviders();
        }
    }
}
