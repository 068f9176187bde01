/*
 * Opens the friends list popup, anchored to an origin transform. The origin comes from the
 * constructor, or, when absent, from the first active visit-friends boat tooltip. Before the popup
 * loads, expired shrub timestamps are cleaned up inside a game-state save.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using System.Linq;

namespace Features.Island.Commands {
    public class OpenFriendsListPopupCommand : ICommand {
        private RectTransform origin;
        /// <summary>
        /// This stays null unless the three-argument constructor is used, and it is passed to the
        /// popup controller unchanged.
        /// </summary>
        private string        friendSbsUserId;


        public OpenFriendsListPopupCommand() {
        }

        public OpenFriendsListPopupCommand(RectTransform origin) {
            this.origin = origin;
        }

        public OpenFriendsListPopupCommand(RectTransform origin, string friendSbsUserId) : this(origin) {
            this.friendSbsUserId = friendSbsUserId;
        }

        [Inject]
        public VisitFriendsStateService VisitFriendsStateService { set; private get; }

        [Inject]
        public PopupLoader PopupLoader { set; private get; }

        [Inject]
        public IGameStateService GameStateService { set; private get; }

        [Inject]
        public IslandTooltipsController IslandTooltipsController { set; private get; }

        public void Execute() {
            // The origin can still be null after this if no boat tooltip is active, and Init
            // receives null in that case.
            if(origin == null) {
                TrySetOrigin();
            }

            // Since this popup can be opened in several scenarios, we take the chance to clean up old timestamps
            CleanupExpiredShrubTimestamps();

            // The popup controller is initialised with the origin and friend id once it is loaded,
            // and StartAndCatch runs the load without the caller awaiting it.
            PopupLoader.Load<FriendsListPopupRoot, FriendsListPopupController>(true, controller => controller.Init(origin, friendSbsUserId))
                       .StartAndCatch();
        }

        private void TrySetOrigin() {
            var tooltipView = IslandTooltipsController.GetActiveTooltips<VisitFriendsBoatTooltipView>().FirstOrDefault();
            if(tooltipView != null) origin = tooltipView.GetComponent<RectTransform>();
        }

        private void CleanupExpiredShrubTimestamps() {
            // The cleanup runs inside Save, so the pruned timestamps are persisted.
            GameStateService.Save(() => VisitFriendsStateService.CleanupExpiredShrubTimestamps());
        }
    }
}
