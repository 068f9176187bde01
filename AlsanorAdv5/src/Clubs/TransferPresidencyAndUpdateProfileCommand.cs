/*
 * Transfers the club presidency to the given member through the shared profile-update flow, after
 * a confirmation popup that names that member. A successful transfer refreshes the profile rather
 * than closing the popup.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Services;
using Alsanor.Clubs;

namespace Alsanor.Adv5.Clubs
{
    public class TransferPresidencyAndUpdateProfileCommand : UpdateClubProfileCommand
    {
        private readonly ClubMember clubMember;

        public TransferPresidencyAndUpdateProfileCommand(ClubMember clubMember) : base(clubMember.ClubId, false)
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
        /// Makes the base flow ask first, and only Confirm goes on to the transfer.
        /// </summary>
        protected override bool RequiresConfirmation { get { return true; } }

        protected override string ConfirmationTitleText
        {
            get
            {
                // The member's full name, taken from their social user, replaces the player_name
                // placeholder.
                return
                    LocalisationService.GetText("clubs.presidentpopup_text1", "player_name",
                        SocialFriendsService.GetFullName(MemberDetailService.GetSocialUser(clubMember)));
            }
        }

        protected override string ConfirmationBodyText { get { return LocalisationService.GetText("clubs.presidentpopup_text2"); } }
        protected override string ConfirmationButtonText { get { return LocalisationService.GetText("clubs.presidentpopup_btn_confirm"); } }

        /// <summary>
        /// The service's result decides between the error popup and a refresh of the profile.
        /// </summary>
        protected override IEnumerator<ClubResponseResult> UpdateClub() { return ClubsService.TransferPresidency(clubMember.ClubId, clubMember.UserId); }
    }
}
