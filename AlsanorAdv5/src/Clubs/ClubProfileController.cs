/*
 * Shows a club's profile as an overview section plus tabbed lists of members and invitations. Init
 * stores the club, removes old listeners, builds the controllers, adds listeners and then
 * displays. Display starts a load that fills the overview and shows the active list, and it does
 * not wait for this load to finish. Tab selection calls SwitchToTab, which hides the current list,
 * disposes any earlier tab load and displays the chosen one. The list controllers are created once
 * and reused across Init calls, while the overview and tab controllers are rebuilt on each Init.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Cafe;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Mailbox;
using Alsanor.Adv5.Services;
using Alsanor.Core.Extensions;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    public class ClubProfileController : PopupSceneController<ClubProfileController, ClubProfileRoot>
    {
        /// <summary>
        /// Holds only the tabs that have a list controller: Members and Invitations.
        /// </summary>
        readonly Dictionary<ClubProfileTab, IClubProfileListController> listControllerByTab =
            new Dictionary<ClubProfileTab, IClubProfileListController>();

        ClubOverviewController clubOverviewController;
        IClubProfileListController activeListController;
        MemberProfileListController memberListController;
        InvitationListController invitationListController;
        ClubProfileTabsController tabsController;
        Future<object> loadClubFuture;
        /// <summary>
        /// Disposed before each new switch, so only the latest tab's load remains tracked.
        /// </summary>
        Future<object> switchTabFuture;
        
        ClubDetail club;

        public ClubProfileController()
        {

        }

        public IEnumerator Init(ClubDetail club)
        {
            this.club = club;
            // Listeners from a previous Init are cleared before new controllers are built, so
            // handlers are not doubled.
            return Alsanor.Coroutines.Coroutines.Empty()
                .ContinueWith(() => RemoveListeners())
                .ContinueWith(() => InitControllers())
                .ContinueWith(() => AddListeners())
                .ContinueWith(() => Display());
        }

        public IEnumerator Display()
        {
            // Started and not awaited, so base.Display proceeds while the club loads; Close
            // disposes it.
            loadClubFuture = Alsanor.Coroutines.Coroutines.Empty()
                .ContinueWith(() => InitClub())
                .ContinueWith(() => activeListController.Display(club))
                .StartAndCatch();
            return base.Display();
        }

        public void Close()
        {
            if (activeListController.IsNotNull())
                activeListController.Hide();
                
            loadClubFuture.SafeDispose();
            
            Hide();
        }

        /// <summary>
        /// Toggles input for the whole root canvas group and for the active list together.
        /// </summary>
        public IEnumerator SetInputActive(bool isActive)
        {
            SceneRoot.RootCanvasGroup.interactable = isActive;
            activeListController.SetInputActive(isActive);
            return Alsanor.Coroutines.Coroutines.Empty();
        }

        protected override void AddListeners()
        {
            AddListeners(SceneRoot.CloseButton);
        }

        protected override void OnCloseAction()
        {
            Close();
        }

        void InitControllers()
        {
            clubOverviewController = InjectionService.Inject<ClubOverviewController>(new ClubOverviewController(SceneRoot.ClubOverviewView));
            InitMemberListController();
            InitInvitationListController();
            InitTabs();
            
            // Each Init resets the visible list to Members.
            activeListController = memberListController;
        }

        void InitMemberListController()
        {
            // The null guard also keeps the dictionary Add from throwing on a duplicate key when
            // Init runs again.
            if (memberListController == null)
            {
                memberListController = InjectionService.Inject<MemberProfileListController>(new MemberProfileListController());
                memberListController.InitOnce(SceneRoot.MemberListView);
                listControllerByTab.Add(ClubProfileTab.Members, memberListController);
            }
        }

        void InitInvitationListController()
        {
            if (invitationListController == null)
            {
                invitationListController = InjectionService.Inject<InvitationListController>(new InvitationListController());
                invitationListController.InitOnce(SceneRoot.InvitationListView);
                listControllerByTab.Add(ClubProfileTab.Invitations, invitationListController);
            }
        }

        void InitTabs()
        {
            tabsController = InjectionService.Inject<ClubProfileTabsController>(new ClubProfileTabsController(SceneRoot));
            tabsController.SetSelectCategoryAction(SwitchToTab);
            tabsController.Init();
        }

        void InitClub()
        {
            clubOverviewController.Init(club);
        }

        void SwitchToTab(ClubProfileTab category)
        {
            // The old list is hidden before the new one is looked up and displayed.
            activeListController.Hide();
            activeListController = listControllerByTab[category];

            switchTabFuture.SafeDispose();
            switchTabFuture = activeListController.Display(club).StartAndCatch();
        }
    }
}
