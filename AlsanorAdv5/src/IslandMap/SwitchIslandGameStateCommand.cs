/*
 * Swaps the stored island state. It saves the current island's non-static player items to its
 * bucket and fetches the target island's saved items. It then switches the current island, region
 * configs and item state, and forces a game-state save. Execute yields true only when the target
 * is not Island_1 and the bucket returned nothing, which means initial regions were generated. It
 * yields false when that is not the case, and also when the switch is not allowed. A failed bucket
 * write or forced save throws CustomNetworkException and stops the chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Alsanor.Services.KeyValueStore;
using static Alsanor.Services.SBS;

namespace Alsanor.Adv5.IslandMap
{
    using Coroutines = Alsanor.Coroutines.Coroutines;
    public class SwitchIslandGameStateCommand : IResultCommandAsync<bool>
    {
        private readonly IslandId newIsland;

        public SwitchIslandGameStateCommand(IslandId newIsland)
        {
            this.newIsland = newIsland;
        }

        [Inject] public IslandStateService IslandStateService { private get; set; }

        [Inject] public IsoItemStateService IsoItemStateService { private get; set; }

        [Inject] public IGameStateService GameStateService { private get; set; }
        
        [Inject] public RegionConfigService RegionConfigService { private get; set; }
        
        [Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }

        public IEnumerator<bool> Execute()
        {
            if (!IslandStateService.CanSwitchTo(newIsland))
            {
                return Coroutines.Yield(false);
            }
            // The save runs while State.CurrentIsland still names the old island, because
            // ReplaceIsoItems changes it afterwards. For example, Island_2 with an empty bucket
            // yields true, while Island_1 with an empty bucket yields false and gets an empty item
            // list.
            return SaveIsoItemsToBucket()
                .ContinueWith(() => GetNewIsoItemsFromBucket())
                .ContinueWith(result => ReplaceIsoItems(result).ContinueWith(() => newIsland != IslandId.Island_1 && result.HasNothing));
        }

        private IEnumerator SaveIsoItemsToBucket()
        {
            return IslandStateService.SaveToBucket(IsoItemStateService.PlayerNonStaticIsoItems.ToList()).ContinueWith((SbsWriteResult writeResponse) =>
            {
                if (!writeResponse.Success)
                {
                    throw new CustomNetworkException(new Exception($"Failed to save into island bucket '{IslandStateService.State.CurrentIsland}'"));
                }
            });
        }

        private IEnumerator<OptionalResult<List<IsoItemState>>> GetNewIsoItemsFromBucket()
        {
            // The target island's items are requested under the authenticated user's id.
            return IslandStateService.GetIsoItemsFromIsland(newIsland, Authentication.GetUserContext().user_id);
        }

        private IEnumerator ReplaceIsoItems(OptionalResult<List<IsoItemState>> optionalResult)
        {
            // All state changes happen inside a single ManipulateGameState call. A missing bucket
            // value becomes an empty list unless initial regions replace it.
            GameStateService.ManipulateGameState(() =>
            {
                IslandStateService.State.CurrentIsland = newIsland;
                // The region configs are switched before SetupInitialRegions reads Configs, so the
                // generated regions come from the new island's configs.
                RegionConfigService.SwitchIsland(newIsland);
                List<IsoItemState> items = optionalResult.HasValue ? optionalResult.Value : new List<IsoItemState>();
                if (newIsland != IslandId.Island_1 && optionalResult.HasNothing)
                {
                    items = SetupInitialRegions();
                }
                IsoItemStateService.SwitchToOtherIsland(newIsland, items);
            });
            // The save is forced and awaited; a false result throws, so the switch is not reported
            // as done.
            return GameStateService.ForceSaveGameState().Await().ContinueWith(result =>
            {
                if (!result)
                {
                    throw new CustomNetworkException(new Exception("Failed to replace iso item state!"));
                }
            });
        }
        
        /// <summary>
        /// Builds one region item for each region config at that config's origin, with different
        /// item ids for subregions and plain regions. Configs whose item config is missing are
        /// skipped, so the list can be shorter than Configs or empty.
        /// </summary>
        private List<IsoItemState> SetupInitialRegions()
        {
            var regionStates = new List<IsoItemState>();
            foreach (var regionConfig in RegionConfigService.Configs)
            {
                
                string regionId = regionConfig.IsSubregion() ? "301" : "300";
                var config = IsoItemConfigService.GetConfig(regionId);
                if (config.HasValue)
                {
                    var isoItemConfig = config.Value;
                    var regionState = new IsoItemState
                    {
                        Id = regionId,
                        Origin = new IntVector(regionConfig.Origin.X, regionConfig.Origin.Y),
                        Config = isoItemConfig
                    };
                    regionStates.Add(regionState);    
                }
            }
            return regionStates;
        }
    }
}
