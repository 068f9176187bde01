/*
 * Passes the flag fixed at construction to MailboxUIController.ActivateConfirmButton, switching
 * the mailbox confirm button on or off.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Mailbox {
    public class SetMailboxUIConfirmButtonActiveCommand : Alsanor.Adv5.Core.ICommand {
        readonly bool isActive;

        public SetMailboxUIConfirmButtonActiveCommand(bool isActive) {
            this.isActive = isActive;
        }

        [Inject]
        public MailboxUIController MailboxUIController { private get; set; }

        public void Execute() {
            MailboxUIController.ActivateConfirmButton(isActive);
        }
    }
}
