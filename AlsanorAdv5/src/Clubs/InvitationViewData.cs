/*
 * Data for one invitation row: the social user, their id, the club id and an optional invitation.
 */
using Alsanor.Adv5.Services;
using Alsanor.Clubs;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    public class InvitationViewData
    {
        public ISocialUser User;
        public string SbsUserId;
        public string ClubId;
        public OptionalResult<InvitationResponse> Invitation;
    }
}
