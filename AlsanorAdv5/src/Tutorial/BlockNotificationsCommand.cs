/*
 * Blocks local notifications by removing every provider from the injected local notification
 * service.
 */
namespace Alsanor.Adv5.Tutorial
{
    using Alsanor.Adv5.Core;
    using Alsanor.Adv5.Services;
    
    public class BlockNotificationsCommand : ICommand
    {
        /// <inheritdoc cref="ICommand"/>
        public void Execute()
        {
            // Nothing here restores providers; ResetNotificationProvidersCommand clears and
            // reinitializes them.
            LocalNotificationService.ClearProviders();
        }

        [Inject]
        public LocalNotificationService LocalNotificationService { private get; set; }
    }
}
