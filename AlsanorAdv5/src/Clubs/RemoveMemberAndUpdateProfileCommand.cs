/*
 * Kicks a member from their club through the shared profile-update flow, after a confirmation
 * popup whose title names the member.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Services;
using Alsanor.Clubs;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    public class RemoveMemberAndUpdateProfileCommand : UpdateClubProfileCommand
    {
        private readonly ClubMember clubMember;

        public RemoveMemberAndUpdateProfileCommand(ClubMember clubMember) : base(clubMember.ClubId, false)
        {
            this.clubMember = clubMember;
        }

        [Inject]
        public ClubsService ClubsService { private get; set; }
        [Inject]
        public MemberDetailService MemberDetailService { private get; set; }
        [Inject]
        public SocialFriendsService SocialFriendsService { private get; set; }

        /// <summary>
        /// Makes the base flow show the popup first. Closing it instead of confirming skips the
        /// removal.
        /// </summary>
        protected override bool RequiresConfirmation { get { return true; } }

        /// <summary>
        /// The member's full name, looked up through their social user, fills the player_name
        /// placeholder of the title text.
        /// </summary>
        protected override string ConfirmationTitleText { get { return LocalisationService.GetText("clubs.kickpopup_text1", "player_name", SocialFriendsService.GetFullName(MemberDetailService.GetSocialUser(clubMember))); } }
        protected override string ConfirmationBodyText { get { return LocalisationService.GetText("clubs.kickpopup_text2"); } }
        protected override string ConfirmationButtonText { get { return LocalisationService.GetText("clubs.kickpopup_btn_kick"); } }

        /// <summary>
        /// Takes both the club id and the user id from the member. The base class's clubId also
        /// comes from clubMember.ClubId.
        /// </summary>
        protected override IEnumerator<ClubResponseResult> UpdateClub() { return ClubsService.RemoveMember(clubMember.ClubId, clubMember.UserId); }
    }
}
