/*
 * Command that records a breadcrumb and initialises the client config service. The frame rate
 * command later queries that service for the asset resolution.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Start
{
    public class InitClientConfigServiceCommand : ICommand
    {
        [Inject] public ClientConfigService ClientConfigService { private get; set; }
        [Inject] public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }

        public void Execute()
        {
            ErrorAnalyticsService.AddBreadcrumb("init client config service");
            ClientConfigService.Init();
        }
    }
}
