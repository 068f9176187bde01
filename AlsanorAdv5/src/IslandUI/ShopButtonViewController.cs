/*
 * Drives the shop HUD button, whose badge counts unboxed seasonal inbox items plus unlocked shop
 * items the player has not yet seen. Each Refresh computes the counts fresh from the storage,
 * seasonal, item config, cache and scene state services. Clicking saves the current notifiable
 * count as seen and opens the shop, so the unseen part drops to zero until more items unlock.
 */
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;
using Alsanor.Adv5.Island;

namespace Alsanor.Adv5.IslandUI
{
    public class ShopButtonViewController : NotificationIslandButtonController
    {
        [Inject]
        public CacheStateService UserStateCacheService
        {
            private get;
            set;
        }

        [Inject]
        public StorageStateService StorageStateService
        {
            private get;
            set;
        }

        [Inject]
        public SeasonalStateService SeasonalStateService
        {
            private get;
            set;
        }

        [Inject]
        public IsoItemConfigService IsoItemConfigService
        {
            private get;
            set;
        }

        [Inject]
        public IGameStateService GameStateService
        {
            private get;
            set;
        }

        [Inject]
        public SceneStateService SceneStateService
        {
            private get;
            set;
        }

        public override void Init(NotificationIslandButtonView view)
        {
            base.Init(view);
            Refresh();
            SetEnabled(true);
        }

        public override void Refresh()
        {
            int seasonalItemAmount = GetUnboxedSeasonalItemsCount();
            int decorationAmount = GetUnseenItemsCount();
            // Example: 4 seasonal items plus 2 unseen items show a badge of 6.
            int notificationCount = seasonalItemAmount + decorationAmount;
            NotificationBadgeController.Display(notificationCount);
        }

        private int GetUnboxedSeasonalItemsCount()
        {
            int seasonalItemAmount = 0;

            // Without a current season nothing is subtracted and the whole seasonal inbox counts.
            if (SeasonalStateService.CurrentSeason.HasValue)
            {
                seasonalItemAmount = StorageStateService.GetStoredIsoItemAmount(SeasonalStateService.CurrentSeason.Value.Config.CenterPiece.Id, StorageStateService.BucketType.InboxSeasonal);
            }

            // The current season's centre piece is left out; 5 items in the seasonal inbox with 1
            // stored centre piece gives 4.
            return StorageStateService.GetBucketAmount(StorageStateService.BucketType.InboxSeasonal) - seasonalItemAmount;
        }

        private int GetUnseenItemsCount()
        {
            OptionalResult<int> seenItemsCount = UserStateCacheService.GetSeenItemsCount();
            // With no cached seen count, nothing is reported as unseen.
            if (seenItemsCount.HasValue)
            {
                int notifiableItemsCount = GetNotifiableItemsCount();

                // Clamped at zero: 12 notifiable and 10 seen gives 2, while 12 notifiable and 15
                // seen gives 0.
                return Mathf.Max(0, notifiableItemsCount - seenItemsCount.Value);
            }

            return 0;
        }

        private int GetNotifiableItemsCount()
        {
            // Counts configs in the Building, Decoration or Instant shop category that are also
            // unlocked in the scene state.
            return IsoItemConfigService.GetIsoItemCount((IsoItemConfig isoItemConfig) => IsInNotifiableCategory(isoItemConfig) && IsUnlocked(isoItemConfig));
        }

        private bool IsInNotifiableCategory(IsoItemConfig isoItemConfig)
        {
            return isoItemConfig.ShopCategory == ShopCategory.Building || isoItemConfig.ShopCategory == ShopCategory.Decoration || isoItemConfig.ShopCategory == ShopCategory.Instant;
        }

        private bool IsUnlocked(IsoItemConfig config)
        {
            return SceneStateService.IsIsoItemUnlocked(config);
        }

        protected override void OnButtonClicked()
        {
            // The value stored as seen is the same count GetUnseenItemsCount compares against, so
            // afterwards it yields 0 until the notifiable count grows.
            GameStateService.Save(() => UserStateCacheService.MarkAllDecorationsSeen(GetNotifiableItemsCount()));
            InjectionService.Inject(new OpenShopCommand()).Execute();
        }
    }
}
