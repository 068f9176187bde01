/*
 * Switches the mailbox to the memorybox view through MailboxController.DisplayMemorybox; the
 * command has no arguments or state.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Mailbox {
    public class ShowMemoryboxCommand : Alsanor.Adv5.Core.ICommand {
        public ShowMemoryboxCommand() {
        }

        [Inject]
        public MailboxController MailboxController { get; set; }

        public void Execute() {
            MailboxController.DisplayMemorybox();
        }
    }
}
