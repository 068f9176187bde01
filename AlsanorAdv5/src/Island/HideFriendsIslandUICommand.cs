/*
 * Command that hides the friends island UI by calling Hide on the injected controller when
 * executed.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island {
    public class HideFriendsIslandUICommand : ICommand {

        [Inject]
        public FriendsIslandUIController FriendsIslandUIController { private get; set; }

        public void Execute() {
            FriendsIslandUIController.Hide();
        }
    }
}
