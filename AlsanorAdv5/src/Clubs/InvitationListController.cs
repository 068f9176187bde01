/*
 * Shows a club's invitation list. InitOnce must run first to register the single card prototype,
 * the scroll rect and the canvas group. Display then runs one coroutine chain. It loads the club's
 * invitations into the invitations field and loads social users for the invited ids and for the
 * friends list. It then drops users who already have a club, pairs each remaining user with any
 * matching invitation, sorts invited users first, and hands the list to UpdateData.
 * GetInvitationForUser and LoadInvitedUsersAndFriends read the invitations field, so they rely on
 * LoadInvitations having finished earlier in the same chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Services;
using Alsanor.Clubs;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{ 
    public class InvitationListController : ClubProfileListController<InvitationViewData, InvitationCardController, InvitationCardView>
    {
        [Inject] public SocialFriendsService SocialFriendsService { private get; set; }
        [Inject] public ClubsService ClubsService { private get; set; }
         
        private InvitationListView view;
        private List<InvitationResponse> invitations;

        public void InitOnce(InvitationListView view)
        {
            this.view = view;
            Init(view.ScrollRect, GetPrototypeCells(), view.CanvasGroup);
        }

        public override IEnumerator Display(ClubDetail club)
        {
            // Reset at the start so a previous club's invitations are not used before
            // LoadInvitations assigns the new list.
            invitations = new List<InvitationResponse>();

            SetVisible(true);
            return
                LoadInvitations(club.Id)
                    .ContinueWith<IEnumerable<ISocialUser>>(() => LoadInvitedUsersAndFriends())
                    .ContinueWith<IEnumerable<ISocialUser>>(allUsers => FilterUsersAlreadyInClubs(allUsers))
                    .ContinueWith<List<InvitationViewData>>(allUsers => AssignInvitations(allUsers, club.Id))
                    .ContinueWith<List<InvitationViewData>>(inviteViewDatas => SortInvites(inviteViewDatas))
                    .ContinueWith(inviteViewDatas => { UpdateData(inviteViewDatas); });
        }
        
        /// <summary>
        /// After the base stores the rows, the list is enabled, its input is activated and it is
        /// made visible again.
        /// </summary>
        public override void UpdateData(List<InvitationViewData> data)
        {
            base.UpdateData(data);
            Enable();
            SetInputActive(true);
            SetVisible(true);
        }

        protected override Type GetCellViewControllerType(InvitationViewData cellData, int index)
        {
            // Every row uses the same controller type, which matches the only key that
            // GetPrototypeCells adds.
            return typeof(InvitationCardController);
        }

        private IEnumerable<ISocialUser> FilterUsersAlreadyInClubs(IEnumerable<ISocialUser> allUsers)
        {
            // Keeps only users whose club name holds nothing, that is, users who are not in any
            // club.
            return allUsers.Where(user => user.GetClubName().HasNothing);
        }

        private List<InvitationViewData> SortInvites(List<InvitationViewData> inviteViewDatas)
        {
            // OrderBy sorts false before true, and !HasValue is false for rows with an invitation,
            // so those rows come first. OrderBy is stable, so order within each group is kept:
            // rows [none, invited, none] become [invited, none, none].
            return inviteViewDatas.OrderBy(invite => !invite.Invitation.HasValue).ToList();
        }

        private IEnumerator<IEnumerable<ISocialUser>> LoadInvitedUsersAndFriends()
        {
            return SocialFriendsService
                .LoadSocialUsersForCafe(invitations.Select(invite => invite.SbsUserId).ToList())
                .ContinueWith(cafeUsers => SocialFriendsService
                    .LoadFriendsListAsync()
                    .ContinueWith(friends => friends.Where(user => user.GetSbsUserId() != SocialUserFactory.GetTutorialNpcSbsId()).ToList())
                    .ContinueWith(friends => friends.Concat(cafeUsers))
                );
        }

        private List<InvitationViewData> AssignInvitations(IEnumerable<ISocialUser> allUsers, string clubId)
        {
            return allUsers.Select(socialUser => new InvitationViewData
            {
                SbsUserId = socialUser.GetSbsUserId(),
                User = socialUser,
                Invitation = GetInvitationForUser(socialUser),
                ClubId = clubId
            }).ToList();
        }
        
        private IEnumerator LoadInvitations(string clubId)
        {
            return ClubsService.GetInvitations(clubId)
                .ContinueWith(invites => invitations = invites);
        }
        
        private InvitationResponse GetInvitationForUser(ISocialUser socialUser)
        {
            return invitations.FirstOrDefault(invite => invite.SbsUserId == socialUser.GetSbsUserId());
        }
        private Dictionary<Type, InvitationCardView> GetPrototypeCells()
        {
            var dictionary = new Dictionary<Type, InvitationCardView>();
            // A single prototype is registered, keyed by the controller type that
            // GetCellViewControllerType returns.
            dictionary.Add(typeof(InvitationCardController), view.InvitationCardView);
            return dictionary;
        }
    }
}
