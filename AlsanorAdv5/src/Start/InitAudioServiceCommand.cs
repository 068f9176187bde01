/*
 * Command that records a breadcrumb, then initialises the audio service and after it the audio
 * registry. The registry's Init is reached only once the service's Init has returned.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Start
{
    public class InitAudioServiceCommand : ICommand
    {
        [Inject] public AudioService AudioService { private get; set; }
        [Inject] public AudioRegistry AudioRegistry { private get; set; }
        [Inject] public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }

        public void Execute()
        {
            ErrorAnalyticsService.AddBreadcrumb("init audio service");
            AudioService.Init();
            AudioRegistry.Init();
        }
    }
}
