/*
 * Command that calls Init on the injected local notification service, with no breadcrumb or
 * logging.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Start
{
    public class InitLocalNotificationServiceCommand : ICommand
    {
        [Inject] public LocalNotificationService LocalNotificationService { private get; set; }

        public void Execute()
        {
            LocalNotificationService.Init();
        }
    }
}
