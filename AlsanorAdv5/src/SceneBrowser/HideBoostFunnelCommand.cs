/*
 * Hides the funnel boost button at once, with no animation to wait for, as a synchronous command.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Tutorial;

namespace Alsanor.Adv5.SceneBrowser
{
    public class HideBoostFunnelCommand : ICommand
    {
        [Inject] public FunnelBoostButtonController FunnelBoostButtonController { private get; set; }

        public void Execute()
        {
            FunnelBoostButtonController.HideImmediately();
        }
    }
}
