/*
 * Base for commands that send a club notification. A subclass supplies the message content through
 * a coroutine, and Execute pushes that message to the target user under the club notification
 * queue name.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Mailbox;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    public abstract class SendClubNotificationMessageCommand : ICommandAsync
    {
        protected readonly string targetUserId;
        /// <summary>
        /// Left unset here, so subclasses assign it in their constructors.
        /// </summary>
        protected string notificationType;

        protected abstract IEnumerator<ClubNotificationMessageContent> GetMessageToSend();
        protected readonly string queue = "club_notifications";

        protected SendClubNotificationMessageCommand(string targetUserId)
        {
            this.targetUserId = targetUserId;
        }

        [Inject]
        public MessageQueueService MessageQueueService { protected get; set; }

        public IEnumerator Execute()
        {
            return Coroutines.Coroutines.ContinueWith(GetMessageToSend(), (ClubNotificationMessageContent message) =>
                                                                          {
                                                                              // The push coroutine becomes the result, so Execute
                                                                              // ends with the push rather than with building the
                                                                              // message.
                                                                              return MessageQueueService.Push(targetUserId, queue, message);
                                                                          });
        }
    }

}
