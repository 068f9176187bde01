/*
 * Opens the friends list popup, anchored to an origin rect that is either passed in or taken from
 * an open visit-friends boat tooltip. Execute first resolves the origin if it is missing. It then
 * purges shrub placement records through the visit-friends state service inside a game-state save.
 * Finally it loads the popup and hands the origin and the optional friend id to the controller's
 * Init.
 */
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Island
{
    public class OpenFriendsListPopupCommand : ICommand
    {
        /// <summary>
        /// Not readonly because TrySetOrigin may fill it in when no origin was given to the
        /// constructor.
        /// </summary>
        private RectTransform origin;
        private readonly string friendSbsUserId;

        public OpenFriendsListPopupCommand()
        {
        }

        public OpenFriendsListPopupCommand(RectTransform origin)
        {
            this.origin = origin;
        }

        public OpenFriendsListPopupCommand(RectTransform origin, string friendSbsUserId) : this(origin)
        {
            this.friendSbsUserId = friendSbsUserId;
        }

        [Inject]
        public VisitFriendsStateService VisitFriendsStateService { private get; set; }

        [Inject]
        public PopupLoader PopupLoader { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }
        [Inject]
        public IslandTooltipsController IslandTooltipsController { private get; set; }


        public void Execute()
        {
            if (origin == null)
            {
                TrySetOrigin();
            }
            CleanupExpiredShrubTimestamps();
            PopupLoader.Load<FriendsListPopupRoot, FriendsListPopupController>(true, controller => controller.Init(origin, friendSbsUserId)).StartAndCatch();
        }

        private void TrySetOrigin()
        {
            // Only the first active tooltip is used; if none is open, origin stays null and is
            // passed to Init as null.
            var visitFriendsTooltip = IslandTooltipsController.GetActiveTooltips<VisitFriendsBoatTooltipView>().FirstOrDefault();
            if (visitFriendsTooltip != null)
            {
                origin = visitFriendsTooltip.GetComponent<RectTransform>();
            }
        }

        private void CleanupExpiredShrubTimestamps()
        {
            // Both cleanups run inside the one callback given to Save, one after the other.
            GameStateService.Save(() =>
            {
                VisitFriendsStateService.CleanupShrubPlacementsByPlayer();
                VisitFriendsStateService.CleanupShrubPlacementsByFriend();
            });
        }
    }
}
