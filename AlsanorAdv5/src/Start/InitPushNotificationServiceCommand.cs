/*
 * Command that initialises the push notification service through its interface, recording no
 * breadcrumb.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Start
{
    public class InitPushNotificationServiceCommand : ICommand
    {
        [Inject] public IPushNotificationService PushNotificationService { private get; set; }

        public void Execute()
        {
            PushNotificationService.Init();
        }
    }
}
