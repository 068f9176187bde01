/*
 * Fills one invitation list cell from an InvitationViewData. Update stores the data and its user,
 * writes the name and level text, builds an avatar controller for the user, and then builds an
 * invitation management panel controller that drives the cell's buttons. Each Update creates a
 * fresh avatar controller and a fresh panel controller through the injection service. Dispose
 * clears the view's button listeners before the base disposal runs.
 */
using TMPro;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{ 
    public class InvitationCardController : CellViewController<InvitationViewData, InvitationCardView>
    {
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public SocialFriendsService SocialFriendsService { private get; set; }
        
        private ISocialUser socialUser;
        private PlayerProfileAvatarViewController avatarViewController;
        private InvitationManagementPanelController invitationManagementPanelController;
        private InvitationViewData invitationViewData;

        public override void Dispose()
        {
            // Listeners go before base.Dispose, because the buttons got their listeners from the
            // panel controller, not from this class.
            View.RemoveAllButtonListeners();
            base.Dispose();
        }

        public override void Update(InvitationViewData viewData, int index)
        {
            // Both fields are set before the Init steps run, because each of them reads these
            // fields.
            invitationViewData = viewData;
            socialUser = viewData.User;
            InitText();
            InitProfile();
            InitInvitationManagement();
        }

        private void InitInvitationManagement()
        {
            // A new panel controller is made on every Update and handed the whole row data, so it
            // reads the invitation, club id and user itself.
            invitationManagementPanelController = InjectionService.Inject(new InvitationManagementPanelController());
            invitationManagementPanelController.Init(View.InvitationManagement, invitationViewData);
        }

        private void InitText()
        {
            View.Name.text = SocialFriendsService.GetFullName(socialUser);
            // The user id is written only in the CI environment. Otherwise this method does not
            // touch Description.
            if (AppEnvironment.GetCurrent() == AppEnvironment.CI)
            {
                View.Description.text = socialUser.GetSbsUserId();
            }
            View.Level.text = socialUser.GetJuneLevel().ToString();
        }

        private void InitProfile()
        {
            avatarViewController = InjectionService.Inject(new PlayerProfileAvatarViewController());
            avatarViewController.Init(View.Avatar, socialUser);
        }
    }
}
