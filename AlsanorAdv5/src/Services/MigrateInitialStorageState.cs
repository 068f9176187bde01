/*
 * Resets the storage tutorial flag, then, if a legacy inventory_v1 list still exists, moves each
 * storable item from it into a storage inbox and discards the list. Items in the active seasonal's
 * collection go to InboxSeasonals, and all others go to Inbox. Each moved item adds one to the
 * amount of a slot with the same id, and that slot is placed at the front of its inbox.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    // Storage unlocks from Level 9.
    // It might be, that users already have Storage items,
    // because of seasonals. Just move them.
    public class MigrateInitialStorageState : IMigration 
    {
        [Inject] public SeasonalConfigService SeasonalConfigService { private get; set; }
        [Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }

        public void Migrate(GameState gameState)
        {
            gameState.UserState.Tutorial.HasSeenStorageTutorial = false;

            // Should only exist in the case of migrating from the old state.
            if(gameState.UserState.inventory_v1 != null)
            {
                MigrateInventory_v1(gameState);
            }
        }

        private void MigrateInventory_v1(GameState gameState)
        {
            foreach (IsoItemState item in gameState.UserState.inventory_v1)
            {
                OptionalResult<IsoItemConfig> config = IsoItemConfigService.GetConfig(item.Id);
                IsoItemConfig configValue = config.Value;
                if(configValue.IsStorable())
                {
                    bool isFromCurrentSeasonal = IsFromCurrentActiveSeason(item.Id, gameState.UserState.SeasonalState);
                    GameStateList<StorageSlotState> inbox = isFromCurrentSeasonal ? 
                                                            gameState.UserState.Storage.InboxSeasonals : 
                                                            gameState.UserState.Storage.Inbox;

                    // A found slot is taken out here and reinserted at index 0 below, so the most
                    // recently moved item id ends up first; for example, two copies of one id give
                    // a single slot with Amount 2 at the front.
                    StorageSlotState slot = inbox.FirstOrDefault(s => s.Id == item.Id);

                    if(slot != null)
                    {
                        slot.Amount += 1;
                        inbox.Remove(slot);
                    }
                    else
                    {
                        slot = new StorageSlotState()
                        {
                            Id = item.Id,
                            Amount = 1
                        };
                    }
                    
                    inbox.Insert(0, slot);
                }
            }
            // The list is cleared and set to null, so a repeated Migrate call skips the move;
            // non-storable items are dropped along with it.
            gameState.UserState.inventory_v1.Clear();
            gameState.UserState.inventory_v1 = null;
        }

        private bool IsFromCurrentActiveSeason(string itemId, SeasonalState seasonalState)
        {
            string seasonalStateId = seasonalState.Id;
            // Without an active seasonal id, or when no config is found for it, the item counts as
            // regular and goes to Inbox.
            if(StringExtension.IsNullOrEmpty(seasonalStateId)) return false;

            SeasonalConfig seasonalConfig = this.SeasonalConfigService.GetConfig(seasonalStateId);
            return seasonalConfig != null && seasonalConfig.CollectionItemDictionary.ContainsKey(itemId);
        }
    }
}
