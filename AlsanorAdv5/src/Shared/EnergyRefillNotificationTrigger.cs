/*
 * Fires when the local notification service's response is an energy refill notification, and then
 * runs a command that highlights the energy HUD once the island has loaded.
 */
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Shared
{
    public class EnergyRefillNotificationTrigger : IFeatureTrigger
    {
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public LocalNotificationService LocalNotificationService { private get; set; }

        public bool CanTrigger()
        {
            var notificationResponse = LocalNotificationService.NotificationReponse();
            return notificationResponse.HasValue && notificationResponse.Value.Type == LocalNotificationType.EnergyRefill;
        }

        public void Trigger()
        {
            InjectionService.Inject(new HighlightEnergyHUDWhenIslandLoadedCommand()).Execute();
        }
    }
}
