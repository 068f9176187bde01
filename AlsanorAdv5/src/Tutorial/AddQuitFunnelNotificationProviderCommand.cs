/*
 * Registers a quit-funnel notification provider with the local notification service when executed,
 * after the injection service fills in that provider's dependencies.
 */
namespace Alsanor.Adv5.Tutorial {
    using Alsanor.Adv5.Core;
    using Alsanor.Adv5.Services;
    
    public class AddQuitFunnelNotificationProviderCommand : ICommand
    {
        /// <inheritdoc cref="ICommand"/>
        public void Execute() 
        {
            // Whatever InjectionService.Inject returns for the new provider is what gets passed to
            // AddProvider.
            LocalNotificationService.AddProvider(InjectionService.Inject(new QuitFunnelNotificationProvider()));
        }
        
        [Inject]
        public LocalNotificationService LocalNotificationService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }
    }
}
