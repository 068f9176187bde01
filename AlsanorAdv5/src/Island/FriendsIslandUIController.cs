using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The UI of a friend's island: the friend's name, the way home, the next friend of the list
    /// and the shrub shop. Unlike the player's island UI it has no blocking: hiding and showing
    /// act at once.
    /// </summary>
    public class FriendsIslandUIController : SceneController<FriendsIslandUIController, FriendsIslandUIRoot>, IIslandUIController
    {
        /// <summary>
        /// The shrub shop button's animator parameter that shows the button.
        /// </summary>
        public static readonly int VisibleParameter = Animator.StringToHash("visible");

        [Inject]
        public VisitFriendsStateService VisitFriendsStateService { private get; set; }

        [Inject]
        public SocialFriendsService SocialFriendsService { private get; set; }

        public override IEnumerator Init()
        {
            AddListeners();
            SceneRoot.FriendNameText.text = SocialFriendsService.GetFriendName(VisitFriendsStateService.FriendSbsId);
            return base.Init();
        }

        public void Display()
        {
            SceneRoot.gameObject.SetActive(true);
            ShowUi();
        }

        public void Hide()
        {
            SceneRoot.gameObject.SetActive(false);
        }

        /// <summary>
        /// Nothing blocks the friend's island UI (HideIslandUICommand only hides it).
        /// </summary>
        public void UnblockByType(Type controllerType)
        {
        }

        public void ShowUi()
        {
            SetButtonsVisible(true);
        }

        public void HideUI()
        {
            SetButtonsVisible(false);
        }

        public void ShowCanvas()
        {
            SceneRoot.CanvasGroup.alpha = 1;
            SceneRoot.CanvasGroup.interactable = true;
        }

        public void HideCanvas()
        {
            SceneRoot.CanvasGroup.alpha = 0;
            SceneRoot.CanvasGroup.interactable = false;
        }

        /// <summary>
        /// While a reward shows (the loyalty card), the player can neither go home nor on.
        /// </summary>
        public void DisableIslandExit()
        {
            SceneRoot.HomeButton.interactable = false;
            SceneRoot.VisitNextFriendButton.interactable = false;
        }

        public void EnableIslandExit()
        {
            SceneRoot.HomeButton.interactable = true;
            SceneRoot.VisitNextFriendButton.interactable = true;
        }

        protected override void AddListeners()
        {
            SceneRoot.HomeButton.onClick.AddListener(OnHomeButton);
            SceneRoot.VisitNextFriendButton.onClick.AddListener(OnVisitNextFriendButton);
            SceneRoot.ShrubShopButton.onClick.AddListener(OnShrubShopButton);
        }

        protected override void RemoveListeners()
        {
            SceneRoot.HomeButton.onClick.RemoveListener(OnHomeButton);
            SceneRoot.VisitNextFriendButton.onClick.RemoveListener(OnVisitNextFriendButton);
            SceneRoot.ShrubShopButton.onClick.RemoveListener(OnShrubShopButton);
        }

        public override void Dispose()
        {
            RemoveListeners();
            base.Dispose();
        }

        private void SetButtonsVisible(bool visible)
        {
            SceneRoot.HomeButton.gameObject.SetActive(visible);
            SceneRoot.VisitNextFriendButton.gameObject.SetActive(visible && GetNextFriend() != null);
            SceneRoot.ShrubShopButtonRect.gameObject.SetActive(visible);
        }

        private void OnHomeButton()
        {
            SceneLoader.GetLoadedController<FriendsIslandController>().GoHome().StartAndCatch();
        }

        private void OnVisitNextFriendButton()
        {
            var next = GetNextFriend();
            if (next != null)
            {
                InjectionService.Inject(new LoadFriendIslandCommand(next.GetSbsUserId(), "next_friend")).Execute().StartAndCatch();
            }
        }

        private void OnShrubShopButton()
        {
            InjectionService.Inject(new OpenShrubShopCommand()).Execute().StartAndCatch();
        }

        /// <summary>
        /// The friend after the visited one in the friends list, from the start again after the
        /// last; null when the list has no other friend.
        /// </summary>
        private ISocialUser GetNextFriend()
        {
            var friends = SocialFriendsService.Friends.Where(friend => !string.IsNullOrEmpty(friend.GetSbsUserId())).ToList();
            var index = friends.FindIndex(friend => friend.GetSbsUserId() == VisitFriendsStateService.FriendSbsId);
            var next = friends.Count == 0 ? null : friends[(index + 1) % friends.Count];
            return next != null && next.GetSbsUserId() != VisitFriendsStateService.FriendSbsId ? next : null;
        }
    }
}
