/*
 * Shows the mailbox view that matches the sub-controller: the letter view with its message for a
 * MailboxLetterController, or the list view for a MailboxListController.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Mailbox {
    public class DisplayMailboxUICommand : Alsanor.Adv5.Core.ICommand {
        readonly IMailboxSubController subController;

        public DisplayMailboxUICommand(IMailboxSubController subController) {
            this.subController = subController;
        }

        [Inject] public MailboxUIController MailboxUIController { private get; set; }
        [Inject] public MailboxController MailboxController { private get; set; }

        public void Execute() {
            if(subController is MailboxLetterController) {
                MailboxUIController.DisplayLetterView((subController as MailboxLetterController).GetMessage());
            } else if(subController is MailboxListController) {
                MailboxUIController.DisplayListView();
            }

            // This runs for any sub-controller, including one that matches neither branch, so the
            // back button always follows the current visibility of the close button.
            var isCloseButtonVisible = MailboxUIController.IsCloseButtonVisible();
            MailboxController.ToggleBackButton(isCloseButtonVisible);
        }
    }
}
