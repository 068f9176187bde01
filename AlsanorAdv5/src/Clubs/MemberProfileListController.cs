/*
 * Shows a club's members. InitOnce registers the single card prototype, the scroll rect and the
 * canvas group. Display then makes the list visible, loads social users for the club's members,
 * sorts the members with SortClubMembersForProfileCommand, and passes the sorted list to
 * UpdateData. UpdateData enables the list and its input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Clubs;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{ 
    public class MemberProfileListController : ClubProfileListController<ClubMember, MemberCardController, MemberCardView>
    {
        [Inject] public MemberDetailService MemberDetailService { private get; set; }
        [Inject] public Core.InjectionService InjectionService { private get; set; }
        
        private MemberListView view;

        public void InitOnce(MemberListView view)
        {
            this.view = view;
            Init(view.ScrollRect, GetPrototypeCells(), view.CanvasGroup);
        }

        public override IEnumerator Display(ClubDetail club)
        {
            // Visibility is set once, before loading starts. This UpdateData override does not set
            // it again.
            SetVisible(true);
            return 
            MemberDetailService.LoadSocialUsersForMembers(club.Members)
                .ContinueWith(() => InjectionService.Inject(new SortClubMembersForProfileCommand(club.Members)).Execute())
                .ContinueWith(members => { UpdateData(members); });
        }
        
        public override void UpdateData(List<ClubMember> data)
        {
            base.UpdateData(data);
            Enable();
            SetInputActive(true);
        }

        protected override Type GetCellViewControllerType(ClubMember cellData, int index)
        {
            // Every member uses the same controller type, which matches the single key added in
            // GetPrototypeCells.
            return typeof(MemberCardController);
        }

        private Dictionary<Type, MemberCardView> GetPrototypeCells()
        {
            var dictionary = new Dictionary<Type, MemberCardView>();
            dictionary.Add(typeof(MemberCardController), view.MemberCardView);
            return dictionary;
        }
    }
}
