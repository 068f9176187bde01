/*
 * Synchronous command that asks the injected challenges popup controller to refresh all of its
 * views.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class UpdateAllTaskSlotViewsCommand : ICommand 
    {
        /// <summary>
        /// Set by injection; Execute calls it directly, so it must be set before Execute runs.
        /// </summary>
        [Inject]
        public ChallengesPopupController ChallengesPopupController { private get; set; }

        public UpdateAllTaskSlotViewsCommand()
        {
        }

        public void Execute()
        {
            ChallengesPopupController.UpdateAllViews();
        }
    }
}
