/*
 * Promotes the given member to officer through the shared profile-update flow, without
 * confirmation and without closing the popup. The service's result decides between an error popup
 * and a profile refresh.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Services;
using Alsanor.Clubs;

namespace Alsanor.Adv5.Clubs
{
    public class PromoteMemberAndUpdateProfileCommand : UpdateClubProfileCommand
    {
        private readonly ClubMember clubMember;

        public PromoteMemberAndUpdateProfileCommand(ClubMember clubMember) : base(clubMember.ClubId, false)
        {
            this.clubMember = clubMember;
        }

        [Inject]
        public ClubsService ClubsService { private get; set; }

        protected override IEnumerator<ClubResponseResult> UpdateClub()
        {
            return ClubsService.PromoteMemberToOfficer(clubMember.ClubId, clubMember.UserId);
        }
    }
}
