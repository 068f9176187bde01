/*
 * Executing this command completes the injected FunnelCaptionsController by calling its Complete
 * method.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial
{
    public class ForceFinishAllCaptionsCommand : ICommand
    {
        [Inject]
        public FunnelCaptionsController FunnelCaptionsController { get; set; }

        public void Execute()
        {
            this.FunnelCaptionsController.Complete();
        }
    }
}
