/*
 * Shows who sent a heart. SetUser resets the view's anchored position to zero, writes the sender's
 * name and builds an avatar controller for the view's avatar.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Cafe {
    public class ReceiveHeartController
    {
        [Inject]
        public InjectionService InjectionService { private get; set; }
        private readonly DrinkUserInfoView view;


        public ReceiveHeartController(DrinkUserInfoView view)
        {
            this.view = view;
        }

        public void SetUser(ISocialUser sender)
        {
            var transform = (RectTransform)view.transform;
            transform.anchoredPosition = Vector2.zero;
            view.NameTxt.text = sender.GetName();

            var avatarController = InjectionService.Inject(new PlayerProfileAvatarViewController());
            avatarController.Init(view.AvatarView, sender);
        }
    }
}
