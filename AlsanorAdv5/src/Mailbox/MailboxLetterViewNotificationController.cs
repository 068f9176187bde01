/*
 * Displays Notification-type mailbox letters through the generic letter controller, hiding the
 * attachment view whenever the view has one.
 */
using UnityEngine;

namespace Alsanor.Adv5.Mailbox
{
    public class MailboxLetterViewNotificationController : MailboxLetterViewGenericController
    {
        public override void Init(MonoBehaviour newView)
        {
            base.Init(newView);
            if (view.AttachmentView != null)
                view.AttachmentView.gameObject.SetActive(false);
        }

        public override bool CanDisplay(Services.MailboxMessageConfig config)
        {
            return config.Type == Services.MailboxMessageType.Notification;
        }
    }
}
