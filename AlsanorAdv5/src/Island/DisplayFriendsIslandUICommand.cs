/*
 * Command that shows the friends island UI by calling Display on the injected controller when
 * executed.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island {
    public class DisplayFriendsIslandUICommand : ICommand {

        [Inject]
        public FriendsIslandUIController FriendsIslandUIController { private get; set; }

        public void Execute() {
            FriendsIslandUIController.Display();
        }
    }
}
