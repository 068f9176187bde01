/*
 * Builds a club-invitation notification for a target user from the player's current club and
 * sender name. The base class pushes it to the user's club notification queue.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Mailbox;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    public class SendClubInvitationCreatedNotificationCommand : SendClubNotificationMessageCommand
    {
        public SendClubInvitationCreatedNotificationCommand(string targetUserId) : base(targetUserId)
        {
            // Set here so that the base class and the message built below carry the same type
            // string.
            notificationType = "ClubInvitationCreated";
        }

        [Inject]
        public ClubsService ClubsService { private get; set; }
        [Inject]
        public PlayerProfileStateService PlayerProfileStateService { private get; set; }

        protected override IEnumerator<ClubNotificationMessageContent> GetMessageToSend()
        {
            // The player's club is fetched fresh for each message, and its Id and Name fill the
            // content.
            return Coroutines.Coroutines.ContinueWith(ClubsService.GetPlayersClub(), (OptionalResult<ClubDetail> optionalClub) =>
                                                                                 {
                                                                                     var message = new ClubNotificationMessageContent();
                                                                                     // The sender name comes from the stored profile
                                                                                     // state, not from the club data.
                                                                                     message.SenderName = PlayerProfileStateService.State.JuneName;
                                                                                     message.ClubId = optionalClub.Value.Id;
                                                                                     message.ClubName = optionalClub.Value.Name;
                                                                                     message.MessageType = notificationType;
                                                                                     return message;
                                                                                 });
        }
    }
}
