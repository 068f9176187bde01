/*
 * Command that initialises the error analytics service itself and records no breadcrumb, unlike
 * the sibling commands that call its AddBreadcrumb.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Start
{
    public class InitErrorAnalyticsCommand : ICommand
    {
        [Inject] public IErrorAnalyticsService ErrorAnalyticsService { get; set; }

        public void Execute()
        {
            ErrorAnalyticsService.Init();
        }
    }
}
