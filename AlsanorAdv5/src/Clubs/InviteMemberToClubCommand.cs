/*
 * Chains two async steps. The clubs service creates the invitation, then SendNotificationIfNeeded
 * either runs a notification command for the invited member or yields the response at once. In
 * both branches the caller gets the original InvitationResponse.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Clubs;
using Alsanor.Coroutines;



namespace Alsanor.Adv5.Clubs
{
    /// <summary>
    /// Creates an invitation and sends a notification to the invitee only when it succeeds.
    /// </summary>
    public class InviteMemberToClubCommand : IResultCommandAsync<InvitationResponse>
    {
        [Inject]
        public ClubsService ClubsService { private get; set; }
        [Inject]
        public InjectionService InjectionService { private get; set; }

        private readonly string clubId;
        private readonly string member;

        public InviteMemberToClubCommand(string clubId, string member)
        {
            this.clubId = clubId;
            this.member = member;
        }

        public IEnumerator<InvitationResponse> Execute()
        {
            return ClubsService.CreateInvitation(clubId, member)
                .ContinueWith(inviteResponse => SendNotificationIfNeeded(inviteResponse));
        }

        private IEnumerator<InvitationResponse> SendNotificationIfNeeded(InvitationResponse inviteResponse)
        {
            if (inviteResponse.Result == ClubResponseResult.Success)
            {
                // The notification command is created with new, so it is passed through
                // InjectionService before Execute to get its dependencies; the invitation response
                // is returned once it finishes.
                return InjectionService.Inject(new SendClubInvitationCreatedNotificationCommand(member)).Execute()
                    .ContinueWith(() => inviteResponse);
            }
            else
            {
                // On failure no notification is sent, and Yield wraps the response so both
                // branches return the same coroutine type.
                return inviteResponse.Yield();
            }
        }
    }
}
