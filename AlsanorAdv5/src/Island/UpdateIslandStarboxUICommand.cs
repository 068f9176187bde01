/*
 * When executed, has the injected island UI controller refresh its starbox notifications.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;

namespace Alsanor.Adv5.Island {
    public class UpdateIslandStarboxUICommand : ICommand {
        [Inject]
        public IslandUIController IslandUiController { private get; set; }

        public void Execute() {
            IslandUiController.UpdateStarboxNotifications();
        }
    }
}
