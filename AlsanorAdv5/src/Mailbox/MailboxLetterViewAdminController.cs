/*
 * Shows admin-tool mailbox messages with the generic letter layout, but hides the letter image
 * container before the base class fills in the message.
 */
namespace Alsanor.Adv5.Mailbox
{
    public class MailboxLetterViewAdminController : MailboxLetterViewGenericController
    {
        public override void SetMessage(MailboxMessage message)
        {
            view.LetterImageContainer.gameObject.SetActive(false);
            base.SetMessage(message);
        }

        public override bool CanDisplay(Services.MailboxMessageConfig config)
        {
            return config.Type == Services.MailboxMessageType.AdminTool;
        }
    }
}
