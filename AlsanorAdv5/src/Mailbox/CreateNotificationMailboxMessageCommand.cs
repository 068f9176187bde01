/*
 * Wraps one notification message name in a list and passes it to
 * MailboxStateService.AddNotificationMessages on Execute.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Mailbox {
    public class CreateNotificationMailboxMessageCommand : Alsanor.Adv5.Core.ICommand {
        /// <summary>
        /// Always holds exactly the single name given to the constructor.
        /// </summary>
        readonly List<string> messageNames;

        public CreateNotificationMailboxMessageCommand(string messageName) {
            messageNames = new List<string>() {
                messageName
            };
        }

        [Inject] public MailboxStateService MailboxStateService { private get; set; }

        public void Execute() {
            MailboxStateService.AddNotificationMessages(messageNames);
        }
    }
}
