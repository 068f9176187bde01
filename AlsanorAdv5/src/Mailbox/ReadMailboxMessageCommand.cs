/*
 * Marks one message as read in MailboxStateService inside a game-state save callback, without
 * claiming any of its rewards.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Mailbox {
    public class ReadMailboxMessageCommand : Alsanor.Adv5.Core.ICommand {
        readonly MailboxMessage message;

        public ReadMailboxMessageCommand(MailboxMessage message) {
            this.message = message;
        }

        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public MailboxStateService MailboxStateService { private get; set; }

        public void Execute() {
            GameStateService.Save(() => {
                MailboxStateService.SetMessageRead(message);
            });
        }
    }
}
