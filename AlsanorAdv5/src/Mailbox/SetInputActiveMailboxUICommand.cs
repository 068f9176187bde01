/*
 * Passes the flag fixed at construction to MailboxUIController.SetInputActive to enable or disable
 * mailbox UI input.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Mailbox {
    public class SetInputActiveMailboxUICommand : Alsanor.Adv5.Core.ICommand {
        readonly bool isActive;

        public SetInputActiveMailboxUICommand(bool isActive) {
            this.isActive = isActive;
        }

        [Inject]
        public MailboxUIController MailboxUIController { private get; set; }

        public void Execute() {
            MailboxUIController.SetInputActive(isActive);
        }
    }
}
