/*
 * Disposable Helpshift wrapper that shows the FAQ, a single FAQ question or a conversation. It
 * raises OnDidReceiveNewNotification with an int and requests updates of the notification count.
 * Inbox messages are marked seen or read, or removed, by message id; other calls delete campaign
 * messages on init and return every inbox message.
 */
using System;
using System.Collections.Generic;
using Helpshift;

namespace Alsanor.Adv5.Services
{
    public interface IHelpshiftService : IDisposable
    {
        event Action<int> OnDidReceiveNewNotification;

        void Init();

        void DisplayFAQ();

        void DisplaySingleFAQ(HelpshiftConstants.Question question);

        void DisplayConversation();

        void RequestNotificationCountUpdate();

        void MarkMessageAsSeen(string messageId);

        void MarkMessageAsRead(string messageId);

        void RemoveMessage(string messageId);

        void DeleteCampaignMessagesOnInit();

        List<HelpshiftInboxMessage> GetAllInboxMessages();
    }
}
