/*
 * Demotes an officer to member through the clubs service as the update step of
 * UpdateClubProfileCommand, and returns the service result unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Clubs;



namespace Alsanor.Adv5.Clubs
{
    public class DemoteOfficerAndUpdateProfileCommand : UpdateClubProfileCommand
    {
        [Inject]
        public ClubsService ClubsService { private get; set; }

        private readonly ClubMember clubMember;

        /// <summary>
        /// The base receives the member's club id, so clubMember must not be null.
        /// </summary>
        public DemoteOfficerAndUpdateProfileCommand(ClubMember clubMember) : base(clubMember.ClubId, false)
        {
            this.clubMember = clubMember;
        }

        protected override IEnumerator<ClubResponseResult> UpdateClub()
        {
            return ClubsService.DemoteOfficerToMember(clubMember.ClubId, clubMember.UserId);
        }
    }
}
