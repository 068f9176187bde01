/*
 * Refreshes the challenges button on the island UI; the popup runs this when it is closed through
 * its close button.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;

namespace Alsanor.Adv5.Island
{
    public class UpdateChallengesIslandUICommand : ICommand
    {
        [Inject]
        public IslandUIController IslandUIController { private get; set; }

        public void Execute()
        {
            IslandUIController.RefreshButton<ChallengesButtonViewController>();
        }
    }
}
