using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Mailbox
{
    /// <summary>
    /// The older mailbox API's marks of a story or admin letter as read, which the state service now
    /// makes through SetMessageRead.
    /// </summary>
    public static class MailboxStateServiceExtensions
    {
        public static void SetStoryMessageAsRead(this MailboxStateService service, MailboxMessage message)
        {
            service.SetMessageRead(message);
        }

        public static void SetAdminMessageAsRead(this MailboxStateService service, MailboxAdminMessage message)
        {
            service.SetMessageRead(message);
        }
    }
}
