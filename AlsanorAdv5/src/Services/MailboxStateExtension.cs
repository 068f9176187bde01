using System.Collections.Generic;
using System.Linq;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Views of the saved mailbox messages by their type. Each call reads State.Messages as it is
    /// then; callers that remove entries while walking them copy the result first.
    /// </summary>
    public static class MailboxStateExtension
    {
        public static IEnumerable<MailboxMessageState> GetAdminMessages(this MailboxState state)
        {
            return state.GetMessagesOfType(MailboxMessageType.AdminTool);
        }

        public static IEnumerable<MailboxMessageState> GetNotificationMessages(this MailboxState state)
        {
            return state.GetMessagesOfType(MailboxMessageType.Notification);
        }

        public static IEnumerable<MailboxMessageState> GetStoryMessages(this MailboxState state)
        {
            return state.GetMessagesOfType(MailboxMessageType.Story);
        }

        private static IEnumerable<MailboxMessageState> GetMessagesOfType(this MailboxState state, MailboxMessageType type)
        {
            return state.Messages.Where(message => message.MessageType == type);
        }
    }
}
