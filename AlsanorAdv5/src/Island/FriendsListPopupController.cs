/*
 * Popup listing the friends who can be visited. It loads the list and builds one profile card for
 * each friend who has a user id. Each card's action hides the popup and then runs
 * LoadFriendIslandCommand for that friend. Cards are instantiated from the root's prefab into its
 * container and tracked in cards. ClearCards destroys and disposes them, both before each rebuild
 * and on Dispose. When there are no friends, a single text card shows the empty-list message
 * instead. The tutorial entry skips loading and shows the given users in the order they are given.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The friends that can be visited, a card each; visiting one closes the popup and travels to
    /// the friend's island. Opened from the boat, optionally focused on one friend, whose card
    /// then comes first.
    /// </summary>
    public class FriendsListPopupController : PopupSceneController<FriendsListPopupController, FriendsListPopupRoot>
    {
        [Inject] public SocialFriendsService SocialFriendsService { private get; set; }

        /// <summary>
        /// Holds the cards in display order; Cards exposes them read-only so a caller can point at
        /// one.
        /// </summary>
        private readonly List<ProfileCardViewController> cards = new List<ProfileCardViewController>();
        private TextCardView noFriendsCard;

        public IReadOnlyList<ProfileCardViewController> Cards => cards;

        public IEnumerator Init(RectTransform origin, string friendSbsUserId)
        {
            return SocialFriendsService.LoadFriendsListAsync()
                .ContinueWith(friends =>
                {
                    // Friends without a user id are dropped, since a visit needs the id. OrderBy
                    // is stable, so the focused friend comes first and the rest keep the service's
                    // order. With a null or unknown id every key is 1, and the order stays
                    // unchanged.
                    ShowFriends(friends
                        .Where(friend => !string.IsNullOrEmpty(friend.GetSbsUserId()))
                        .OrderBy(friend => friend.GetSbsUserId() == friendSbsUserId ? 0 : 1));
                    AddListeners(SceneRoot.CloseButton);
                    // The popup is displayed only after its cards exist.
                    return Display(origin);
                });
        }

        /// <summary>
        /// The tutorial's list: the friends the tutorial gave (its character first), shown at
        /// once.
        /// </summary>
        public IEnumerator InitForTutorial(IEnumerable<ISocialUser> friends)
        {
            ShowFriends(friends);
            AddListeners(SceneRoot.CloseButton);
            return Display();
        }

        /// <summary>
        /// The card of the tutorial's character, the first of the tutorial's list.
        /// </summary>
        public ProfileCardViewController GetTutorialSocialUser()
        {
            // Falls back to the first card when no TutorialUser is present, and to null when there
            // are no cards.
            return cards.FirstOrDefault(card => card.SocialUser is TutorialUser) ?? cards.FirstOrDefault();
        }

        public void CloseAndLoadFriendsIsland(string sbsUserId)
        {
            HideAndAwait()
                .ContinueWith(() => InjectionService.Inject(new LoadFriendIslandCommand(sbsUserId, "friends_list")).Execute())
                .StartAndCatch();
        }

        private void ShowFriends(IEnumerable<ISocialUser> friends)
        {
            ClearCards();
            foreach (var friend in friends)
            {
                // Every card's callback leads back to this popup, so a visit from any card runs
                // the close-and-travel path with that card's user id.
                var card = InjectionService.Inject(new ProfileCardViewController(user => CloseAndLoadFriendsIsland(user.GetSbsUserId())));
                card.Init(Instantiate(SceneRoot.ProfileCardPrefab, SceneRoot.CardsContainer));
                card.View.gameObject.SetActive(true);
                // The count before Add is the card's zero-based position; for example, the third
                // card gets 2.
                card.Update(new FriendsListCardState(friend), cards.Count);
                cards.Add(card);
            }

            if (cards.Count == 0)
            {
                noFriendsCard = Instantiate(SceneRoot.NoFriendsCardPrefab, SceneRoot.CardsContainer);
                noFriendsCard.gameObject.SetActive(true);
                noFriendsCard.Text.text = LocalisationService.GetText("visit_friends.friends_list.empty");
            }
        }

        private void ClearCards()
        {
            foreach (var card in cards)
            {
                // Each card's view object is destroyed and its controller disposed, and the list
                // is emptied so the next build starts from nothing.
                Object.Destroy(card.View.gameObject);
                card.Dispose();
            }
            cards.Clear();
            if (noFriendsCard != null)
            {
                Object.Destroy(noFriendsCard.gameObject);
            }
        }

        public override void Dispose()
        {
            ClearCards();
            base.Dispose();
        }
    }
}
