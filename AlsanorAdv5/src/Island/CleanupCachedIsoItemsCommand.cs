/*
 * Runs two cache cleanups inside a single GameStateService.Save call. One clears cached unlocked
 * entries for seasonal item configs that are not from the current active season. The other clears
 * those entries for every config whose shop category is None.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class CleanupCachedIsoItemsCommand : ICommand
    {
        [Inject]
        public IsoItemConfigService IsoItemConfigService { private get; set; }

        [Inject]
        public SeasonalStateService SeasonalStateService { private get; set; }

        [Inject]
        public CacheStateService CacheStateService { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        public void Execute()
        {
            GameStateService.Save(() =>
            {
                // Season expiration
                ClearExpiredSeason();

                // Iso items requirements deleted after a config update
                ClearItemsThatBecameInvisibleAfterConfigUpdate();
            });
        }

        void ClearExpiredSeason()
        {
            var seasonalItems = IsoItemConfigService.GetConfigsByShopCategory(ShopCategory.Seasonal);
            // RemoveAll mutates the fetched list so that only configs from inactive seasons
            // remain. For example, seasonal configs A (current season) and B (past season) leave
            // [B] to be cleared.
            seasonalItems.RemoveAll(c => SeasonalStateService.IsFromCurrentActiveSeason(c.Id));

            CacheStateService.ClearUnlockedIsoItems(seasonalItems);
        }

        void ClearItemsThatBecameInvisibleAfterConfigUpdate()
        {
            // Configs with shop category None are the ones this pass treats as having become
            // invisible after a config update.
            var items = IsoItemConfigService.GetConfigsByShopCategory(ShopCategory.None);

            CacheStateService.ClearUnlockedIsoItems(items);
        }
    }
}
