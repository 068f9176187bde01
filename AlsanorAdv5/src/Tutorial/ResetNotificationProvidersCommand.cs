/*
 * Restores local notification providers by clearing the current set and then initializing
 * providers again on the injected service.
 */
namespace Alsanor.Adv5.Tutorial {
    using Alsanor.Adv5.Core;
    using Alsanor.Adv5.Services;
    
    public class ResetNotificationProvidersCommand : ICommand
    {
        /// <inheritdoc cref="ICommand"/>
        public void Execute()
        {
            // Clearing first removes providers added earlier before InitProviders runs.
            LocalNotificationService.ClearProviders();
            LocalNotificationService.InitProviders();
        }

        [Inject]
        public LocalNotificationService LocalNotificationService { private get; set; }
    }
}
