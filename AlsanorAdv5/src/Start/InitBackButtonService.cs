/*
 * Command that records a breadcrumb and registers the back button service with the lifecycle
 * service. Unlike most sibling commands, it calls no Init method on the service it handles.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Start
{
    public class InitBackButtonService : ICommand
    {
        [Inject] public IBackButtonService BackButtonService { private get; set; }
        [Inject] public LifeCycleService LifeCycleService { private get; set; }
        [Inject] public IErrorAnalyticsService ErrorAnalyticsService { private get; set; }

        public void Execute()
        {
            ErrorAnalyticsService.AddBreadcrumb("init back button service");
            LifeCycleService.RegisterService(BackButtonService);
        }
    }
}
