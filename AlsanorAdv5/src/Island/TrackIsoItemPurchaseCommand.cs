/*
 * Tracks the purchase of an iso item, then a snapshot of island space. Execute first sends a
 * purchase event with the item's config id, source, timer, target user, category, currency and
 * quantity. When the item belongs to a season it also gets seasonal tags. Then, unless the player
 * is visiting a friend, Execute injects and runs a TrackIslandSpaceCommand.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class TrackIsoItemPurchaseCommand : ICommand
    {
        private readonly IsoItemState isoItem;
        private readonly CostConfig purchaseCost;
        private readonly int timeLeft;
        private readonly string source;
        private readonly string targetUser;

        [Inject]
        public SeasonalConfigService SeasonalConfigService { private get; set; }
        [Inject]
        public ITrackingService TrackingService { private get; set; }
        [Inject]
        public IsoItemStateService IsoItemStateService { private get; set; }
        [Inject]
        public InjectionService InjectionService { private get; set; }
        [Inject]
        public VisitFriendsStateService VisitFriendsStateService { private get; set; }

        /// <summary>
        /// Used when there is no target user; chains to the full constructor with a null target.
        /// </summary>
        public TrackIsoItemPurchaseCommand(IsoItemState isoItem, CostConfig purchaseCost, int timeLeft, string source) : this(isoItem, purchaseCost, timeLeft, source, null)
        {
        }

        public TrackIsoItemPurchaseCommand(IsoItemState isoItem, CostConfig purchaseCost, int timeLeft, string source, string targetUser)
        {
            this.isoItem = isoItem;
            this.timeLeft = timeLeft;
            this.source = source;
            this.targetUser = targetUser;
            this.purchaseCost = purchaseCost;
        }

        public void Execute()
        {
            TrackPurchase();
            TrackIslandSpace();
        }

        private void TrackPurchase()
        {
            var config = isoItem.Config;

            var purchaseData = new Dictionary<string, object>();
            // Uses the config id, whereas AddSeason looks up the season by the item state's id.
            purchaseData.SafeAdd("itemid", config.Id);
            purchaseData.SafeAdd("source", source);
            purchaseData.SafeAdd("timer", timeLeft);
            purchaseData.SafeAdd("target", targetUser);
            purchaseData.SafeAdd("stype", config.Category.ToString().ToLower());
            AddCost(purchaseData);
            AddSeason(purchaseData);

            TrackingService.Track("purchase", purchaseData);
        }

        private void TrackIslandSpace()
        {
            // Island space is only tracked on the player's own island, not while visiting.
            var isVisit = VisitFriendsStateService.IsVisitingAFriend();
            if (!isVisit)
            {
                // Injected first so the new command's grid map and tracking service are set before
                // Execute runs.
                InjectionService.Inject(new TrackIslandSpaceCommand()).Execute();
            }
        }

        private void AddCost(Dictionary<string, object> purchaseData)
        {
            // The currency enum's name is lowercased, just as the category is.
            purchaseData.SafeAdd("currency", purchaseCost.CurrencyType.ToString().ToLower());
            purchaseData.SafeAdd("qty", purchaseCost.Amount);
        }

        private void AddSeason(Dictionary<string, object> purchaseData)
        {
            var seasonId = SeasonalConfigService.GetSeasonIdForIsoItem(isoItem.Id);
            if (seasonId.HasValue)
            {
                // Seasonal items get stype2 set to seasonal and stype3 set to the season id, e.g.
                // season 3 gives stype3 = 3.
                purchaseData.SafeAdd("stype2", "seasonal");
                purchaseData.SafeAdd("stype3", seasonId.Value);
            }
        }
    }
}
