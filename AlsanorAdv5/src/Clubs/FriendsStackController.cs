/*
 * Shows which of the player's friends belong to a club. It fills as many avatar slots as the view
 * has and adds a text for the friends beyond them. Init filters the social friends by the club's
 * member ids, then either fills the container or hides it. Avatar controllers are created fresh on
 * each Init and kept in a list that is cleared first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Clubs
{
    public class FriendsStackController
    {
        private List<ISocialUser> friendsInClub;

        private readonly FriendsStackView view;
        private readonly List<PlayerProfileAvatarViewController> friendsAvatarControllers = new List<PlayerProfileAvatarViewController>();

        [Inject]
        public SocialFriendsService SocialFriendsService { private get; set; }
        [Inject]
        public InjectionService InjectionService { private get; set; }
        [Inject]
        public LocalisationService LocalisationService { private get; set; }

        public FriendsStackController(FriendsStackView view)
        {
            this.view = view;
        }

        public void Init(ClubDetail data)
        {
            friendsInClub = GetFriendsInClub(data);

            if (friendsInClub.Any())
            {
                Display();
            }
            else
            {
                Hide();
            }
        }

        private List<ISocialUser> GetFriendsInClub(ClubDetail data)
        {
            return SocialFriendsService.Friends
            .Where(friend => data.MemberIds.Contains(friend.GetSbsUserId()))
            .ToList();
        }

        private void Display()
        {
            view.Container.SetActive(true);
            DisplayAvatars();
            DisplayText();
        }

        private void DisplayAvatars()
        {
            friendsAvatarControllers.Clear();
            // The slot list is deactivated first, then only the first numberOfAvatarsToShow slots
            // get a controller.
            view.FriendProfileAvatars.SetActive(false);

            // Example: with 3 slots, 5 friends fill all 3 slots and 2 friends fill only the first
            // 2.
            int numberOfAvatarsToShow = Mathf.Min(view.FriendProfileAvatars.Count, friendsInClub.Count);
            for (int i = 0; i < numberOfAvatarsToShow; ++i)
            {
                PlayerProfileAvatarViewController friendAvatarController = InjectionService.Inject(new PlayerProfileAvatarViewController());
                friendsAvatarControllers.Add(friendAvatarController);
                friendAvatarController.Init(view.FriendProfileAvatars[i], friendsInClub[i]);
            }
        }

        private void DisplayText()
        {
            // With 5 friends and 3 slots this is 2 and the text shows; with 2 friends it is -1, so
            // the text is still set but hidden.
            int friendsNotIncluded = friendsInClub.Count - view.FriendProfileAvatars.Count;
            view.Description.gameObject.SetActive(friendsNotIncluded > 0);
            view.Description.text = LocalisationService.GetText("clubs.browser_other_members", "num", friendsNotIncluded);
        }

        private void Hide()
        {
            view.Container.SetActive(false);
        }
    }
}
