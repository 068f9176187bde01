/*
 * Synchronous command that only asks the injected MailboxUIController to close the mailbox UI.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Mailbox {
    public class CloseMailboxUICommand : Alsanor.Adv5.Core.ICommand {
        public CloseMailboxUICommand() {
        }

        [Inject]
        public MailboxUIController MailboxUIController { private get; set; }

        public void Execute() {
            MailboxUIController.Close();
        }
    }
}
