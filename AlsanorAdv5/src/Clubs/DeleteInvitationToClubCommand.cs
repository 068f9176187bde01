/*
 * Wraps one clubs service call in an async command, with the club and invitation ids fixed at
 * construction.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Clubs;



namespace Alsanor.Adv5.Clubs
{
    /// <summary>
    /// Removes a pending invitation and passes the server's response through unchanged.
    /// </summary>
    public class DeleteInvitationToClubCommand : IResultCommandAsync<InvitationResponse>
    {
        private readonly string clubId;
        private readonly string invitationId;

        [Inject]
        public ClubsService ClubsService { private get; set; }

        public DeleteInvitationToClubCommand(string clubId, string invitationId)
        {
            this.clubId = clubId;
            this.invitationId = invitationId;
        }

        public IEnumerator<InvitationResponse> Execute()
        {
            // The service call is returned without ContinueWith, so no local state is touched on
            // either success or failure.
            return ClubsService.DeleteInvitation(clubId, invitationId);
        }
    }
}
