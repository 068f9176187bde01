/*
 * Switches the mailbox to its inbox by calling MailboxController.DisplayInbox; the command holds
 * no state.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Mailbox {
    public class ShowInboxCommand : Alsanor.Adv5.Core.ICommand {
        public ShowInboxCommand() {
        }

        [Inject]
        public MailboxController MailboxController { get; set; }

        public void Execute() {
            MailboxController.DisplayInbox();
        }
    }
}
