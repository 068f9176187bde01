/*
 * Command that records a breadcrumb before calling Init on the Helpshift service, so the
 * breadcrumb precedes anything Init reports.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Start
{
    public class InitHelpshiftServiceCommand : ICommand
    {
        [Inject] public IHelpshiftService HelpshiftService { private get; set; }
        [Inject] public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }

        public void Execute()
        {
            ErrorAnalyticsService.AddBreadcrumb("init helpshift service");
            HelpshiftService.Init();
        }
    }
}
