/*
 * Sends a mailbox tracking event with user_action msg_close and the current inbox count for the
 * message held by MailboxController.LetterController. When that controller has no message, nothing
 * is tracked.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Mailbox {
    public class TrackMessageCloseCommand : ICommand {
        public TrackMessageCloseCommand() {
        }

        [Inject] public ITrackingService TrackingService { private get; set; }
        [Inject] public MailboxStateService MailboxStateService { private get; set; }
        [Inject] public MailboxController MailboxController { private get; set; }

        public void Execute() {
            var message = MailboxController.LetterController.GetMessage();
            if(message != null) {
                TrackMessageClose(message);
            }
        }

        void TrackMessageClose(MailboxMessage message) {
            var parameters = message.DefaultTrackingParameters();
            parameters.SafeAdd("user_action", "msg_close");
            parameters.SafeAdd("new_msgs", MailboxStateService.GetInboxMessages().Count);
            TrackingService.Track("mailbox", parameters);
        }
    }
}
