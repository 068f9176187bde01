/*
 * Moves the item placed at origin (82, 92) to (72, 79), then rebuilds the subregion items: every
 * item with id "301" is removed, and one new "301" item is added at the origin of each region
 * config that reports itself as a subregion.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class MigrateIslandRegions : IMigration 
    {
        private static string SubregionID = "301";

        [Inject] public RegionConfigService RegionConfigService { private get; set; }

        public void Migrate(GameState gameState)
        {
            List<IsoItemState> islandRegions = gameState.UserState.IsoItemState;
            // Find returns only the first item at that origin, so any others stay put; if no item
            // is there, the move is skipped.
            IsoItemState publicHarbourState = islandRegions.Find((item) => item.Origin.X == 82 && item.Origin.Y == 92);
            if(publicHarbourState != null)
            {
                publicHarbourState.Origin = new IntVector(72, 79);
            }

            UpdateSubRegions(gameState);
        }

        private void UpdateSubRegions(GameState gameState)
        {
            List<IsoItemState> gameStateIsoItemList = gameState.UserState.IsoItemState;
            // Removing first stops the rebuild from stacking duplicates when items with this id
            // already exist.
            gameStateIsoItemList.RemoveAll(state => state.Id == SubregionID);

            foreach(RegionConfig regionConfig in RegionConfigService.Configs)
            {
                if(regionConfig.IsSubregion())
                {
                    IsoItemState item = new IsoItemState
                    {
                        Id = SubregionID,
                        Origin = new IntVector(regionConfig.Origin.X, regionConfig.Origin.Y),
                    };
                    gameState.UserState.IsoItemState.Add(item);
                }
            }
        }
    }
}
