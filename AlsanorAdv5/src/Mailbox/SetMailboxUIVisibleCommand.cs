/*
 * Shows or hides the mailbox UI by passing the flag fixed at construction to
 * MailboxUIController.SetVisible.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Mailbox {
    public class SetMailboxUIVisibleCommand : Alsanor.Adv5.Core.ICommand {
        readonly bool isVisible;

        public SetMailboxUIVisibleCommand(bool isVisible) {
            this.isVisible = isVisible;
        }

        [Inject]
        public MailboxUIController MailboxUIController { private get; set; }

        public void Execute() {
            MailboxUIController.SetVisible(isVisible);
        }
    }
}
