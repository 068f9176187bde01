/*
 * Fills one member list cell. Update looks up the member's social user, then sets the name, level,
 * avatar and badges at once. It then starts a coroutine that fetches the player's own club,
 * derives the player's membership data from it, and builds the member management panel from that
 * data and the shown member. The coroutine is started with a cancellation token made from the
 * view. Dispose clears the view's button listeners before the base disposal.
 */
using TMPro;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Clubs;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{ 
    public class MemberCardController : CellViewController<ClubMember, MemberCardView>
    {
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public MemberDetailService MemberDetailService { private get; set; }
        [Inject] public SocialFriendsService SocialFriendsService { private get; set; }
        [Inject] public ClubsService ClubsService { private get; set; }
        [Inject] public ClubDetailsService ClubDetailsService { private get; set; }
        
        private ClubMember clubMember;
        private ISocialUser socialUser;
        private PlayerProfileAvatarViewController avatarViewController;
        private MemberManagementPanelController memberManagementPanelController;

        public override void Dispose()
        {
            View.RemoveAllButtonListeners();
            base.Dispose();
        }

        public override void Update(ClubMember member, int index)
        {
            clubMember = member;
            // The social user comes from MemberDetailService, not from the member itself. InitText
            // and InitProfile both read it, so this lookup must come first.
            socialUser = MemberDetailService.GetSocialUser(member);
            InitText();
            InitProfile();
            InitBadges();

            ClubsService.GetPlayersClub()
                .ContinueWith(club => 
                    club.Select(c => ClubDetailsService.GetPlayersMemberData(c)).ValueOrDefault)
                .ContinueWith(player => { InitMemberManagement(player); })
                .StartAndCatch(GameObjectCancelation.CreateCancelationToken(View));
        }

        private void InitText()
        {
            View.Name.text = SocialFriendsService.GetFullName(socialUser);
            View.Level.text = socialUser.GetJuneLevel().ToString();
        }

        private void InitProfile()
        {
            avatarViewController = InjectionService.Inject(new PlayerProfileAvatarViewController());
            avatarViewController.Init(View.Avatar, socialUser);
        }

        private void InitBadges()
        {
            // The president badge follows IsAdmin and the officer badge follows IsModerator. The
            // pending badge is always hidden on member cards.
            View.PresidentBadge.enabled = clubMember.IsAdmin();
            View.OfficerBadge.enabled = clubMember.IsModerator();
            View.PendingBadge.enabled = false;
        }

        private void InitMemberManagement(OptionalResult<ClubMember> player)
        {
            // The view goes in through the constructor here. The invitation panel controller, by
            // contrast, takes its view in Init.
            memberManagementPanelController = InjectionService.Inject(new MemberManagementPanelController(View.MemberManagement));
            memberManagementPanelController.Init(player, clubMember);
        }
    }
}
