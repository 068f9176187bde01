/*
 * Drives the action buttons of one invitation row. Init stores the row's optional invitation, club
 * id and user, shows the buttons that fit the invitation state, and attaches click listeners. The
 * Invite and Cancel buttons run a club command while their own button's input is toggled off. A
 * successful response replaces the stored invitation and re-evaluates the buttons. A failed
 * response shows an error message built from the result name.
 */
using System;
using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Clubs;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Clubs;
using Alsanor.Coroutines;
using Object = System.Object;

public class InvitationManagementPanelController
{
    [Inject]
    public InjectionService InjectionService { private get; set; }
    
    private InvitationManagementPanelView view;
    private OptionalResult<InvitationResponse> optionalInvitation;
    private ISocialUser user;
    private string clubId;

    public void Init(InvitationManagementPanelView view, InvitationViewData invitation)
    {
        this.view = view;
        this.optionalInvitation = invitation.Invitation;
        this.clubId = invitation.ClubId;
        this.user = invitation.User;
        InitButtons();
        AddListeners();
    }

    private void InitButtons()
    {
        // There are three outcomes. A pending join_request shows Accept and Decline. A pending
        // join_invitation shows the pending image and Cancel. Anything else shows only Invite,
        // including no invitation or a join_invitation whose status is "accepted".
        bool pendingApplication = HasPendingApplication();
        view.AcceptButton.gameObject.SetActive(pendingApplication);
        view.DeclineButton.gameObject.SetActive(pendingApplication);
        
        bool pendingInvite = HasPendingInvite();
        view.PendingImage.gameObject.SetActive(pendingInvite);
        view.CancelButton.gameObject.SetActive(pendingInvite);
        
        view.InviteButton.gameObject.SetActive(!pendingInvite && !pendingApplication);
    }

    private void UpdateInviteResponse(OptionalResult<InvitationResponse> optionalResult)
    {
        optionalInvitation = optionalResult;
        InitButtons();
    }

    private void AddListeners()
    {
        view.AcceptButton.onClick.AddListener(OnAcceptButton);
        view.InviteButton.onClick.AddListener(OnInviteButton);
        view.DeclineButton.onClick.AddListener(OnDeclineButton);
        view.CancelButton.onClick.AddListener(OnCancelButton);
    }
    
    private bool HasPendingApplication()
    {
        // The && operator stops at HasValue, so Value is read only when an invitation is present.
        return optionalInvitation.HasValue && optionalInvitation.Value.Type == "join_request" && optionalInvitation.Value.Status == "pending";
    }

    private bool HasPendingInvite()
    {
        return optionalInvitation.HasValue && optionalInvitation.Value.Type == "join_invitation" && optionalInvitation.Value.Status == "pending";
    }

    private void OnInviteButton()
    {
        view.InviteButton.ToggleInputWhileAwaitingCoroutine(SendInvite)
            .StartAndCatch(GameObjectCancelation.CreateCancelationToken(view));
            
    }

    private IEnumerator SendInvite()
    {
        // Invites this row's user, by SbsUserId, into the stored club.
        return InjectionService.Inject(new InviteMemberToClubCommand(clubId, user.GetSbsUserId())).Execute()
            .ContinueWith(inviteResponse => { HandleInviteResponse(inviteResponse); } );
    }

    private void OnCancelButton()
    {
        view.CancelButton.ToggleInputWhileAwaitingCoroutine(CancelInvite)
            .StartAndCatch(GameObjectCancelation.CreateCancelationToken(view));
    }

    private IEnumerator CancelInvite()
    {
        // Value is read without a check. The Cancel button is shown only when HasPendingInvite is
        // true, and that requires a value.
        return InjectionService.Inject(new DeleteInvitationToClubCommand(clubId, optionalInvitation.Value.InvitationId)).Execute()
            .ContinueWith(inviteResponse => { HandleInviteResponse(inviteResponse); });
    }

    private void OnAcceptButton()
    {
    }
    
    private void OnDeclineButton()
    {
    }

    private void HandleInviteResponse(InvitationResponse inviteResponse)
    {
        // On success the response becomes the stored invitation. For example, a pending
        // join_invitation returned by Invite hides Invite and shows the pending image and Cancel.
        if (inviteResponse.Result == ClubResponseResult.Success)
        {
            UpdateInviteResponse(inviteResponse);
        }
        else
        {
            // The error text is the name of the result value. The stored invitation and the
            // buttons stay as they were.
            var showClubErrorMessageCommand = InjectionService.Inject(new ShowClubErrorMessageCommand(inviteResponse.Result.ToString()));
            showClubErrorMessageCommand.Execute().StartAndAwait();
        }
    }
}
