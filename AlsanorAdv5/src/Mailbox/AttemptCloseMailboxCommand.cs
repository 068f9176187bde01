/*
 * Async mailbox close. When forceClose is true the whole popup closes; otherwise the controller
 * closes either the popup or a sub-controller. The caller runs the returned routine.
 */
using System.Collections;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Mailbox
{
    public class AttemptCloseMailboxCommand : ICommandAsync
    {
        private readonly bool forceClose;

        public AttemptCloseMailboxCommand(bool forceClose)
        {
            this.forceClose = forceClose;
        }

        [Inject]
        public MailboxController MailboxController { private get; set; }

        public IEnumerator Execute()
        {
            return forceClose
                ? MailboxController.ClosePopup()
                : MailboxController.ClosePopupOrSubController();
        }
    }
}
