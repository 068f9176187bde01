/*
 * Finds the placed items whose id matches a building config, and if any of them has a level above
 * 5, lowers those to 5, takes flowers back from the player's maximum and sends the count to
 * tracking. When no building is above level 5, nothing changes and nothing is tracked.
 */
using System.Collections.Generic;

namespace Alsanor.Adv5.Services
{
    public class MigrateLevel6Buildings : IMigration 
    {
        [Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }
        [Inject] public ITrackingService TrackingService { private get; set; }

        private const int MaxSupportedBuildingLevel = 5;
        /// <summary>
        /// This amount is subtracted once per affected building, however many levels that building
        /// was above the cap.
        /// </summary>
        private const int PreviousFlowerPayout = 9999999;

        public void Migrate(GameState gameState)
        {
            List<IsoItemState> allBuildings = FilterAllBuildings(gameState);
            List<IsoItemState> affectedBuildings = FilterAffectedBuildings(allBuildings);
            int affectedCount = affectedBuildings.Count;

            if (affectedCount > 0)
            {
                ClampBuildingsToMaxLevel(affectedBuildings);
                RemoveAdditionalFlowers(gameState, affectedCount);
                Track(affectedCount);
            }
        }

        /// <summary>
        /// Each item is compared with each building config, so configs that share an id would add
        /// the same item more than once.
        /// </summary>
        private List<IsoItemState> FilterAllBuildings(GameState gameState)
        {
            List<IsoItemConfig> buildingConfigs = IsoItemConfigService.GetConfigsByCategory(IsoItemCategory.Building);
            List<IsoItemState> buildings = new List<IsoItemState>();
            foreach (IsoItemState itemState in gameState.UserState.IsoItemState)
            {
                foreach (IsoItemConfig buildingConfig in buildingConfigs)
                {
                    if (itemState.Id == buildingConfig.Id)
                    {
                        buildings.Add(itemState);
                    }
                }
            }

            return buildings;
        }

        private List<IsoItemState> FilterAffectedBuildings(List<IsoItemState> buildings)
        {
            List<IsoItemState> affectedBuildings = new List<IsoItemState>();
            foreach (IsoItemState building in buildings)
            {
                if (building.Level > MaxSupportedBuildingLevel)
                {
                    affectedBuildings.Add(building);
                }
            }

            return affectedBuildings;
        }

        /// <summary>
        /// Levels are set straight to the cap; for example, a level 8 building becomes level 5
        /// without the levels in between being looked at.
        /// </summary>
        private void ClampBuildingsToMaxLevel(List<IsoItemState> buildings)
        {
            foreach (IsoItemState building in buildings)
            {
                if (building.Level > MaxSupportedBuildingLevel)
                    building.Level = MaxSupportedBuildingLevel;
            }
        }

        /// <summary>
        /// Each step subtracts the payout from MaxFlowers only if the result stays at zero or
        /// above; a step that would go negative is skipped entirely rather than clamped to zero.
        /// For example, with 3 affected buildings and MaxFlowers of twice the payout plus 10, two
        /// steps succeed and the third leaves 10.
        /// </summary>
        private void RemoveAdditionalFlowers(GameState gameState, int affectedCount)
        {
            // This code assumes that we still know how many flowers were given away by leveling up level 6+ buildings. 
            // If this ever changes this migration needs to be revised...
            for (int i = 0; i < affectedCount; i++)
            {
                int currentFlowers = gameState.UserState.FlowerState.MaxFlowers;
                int updatedFlowers = currentFlowers - PreviousFlowerPayout;
                
                if (updatedFlowers >= 0)
                    gameState.UserState.FlowerState.MaxFlowers = updatedFlowers;
            }
        }

        /// <summary>
        /// Sends a dev_log event whose msg field states how many buildings were downgraded.
        /// </summary>
        private void Track(int affectedCount)
        {
            var fieldValues = new Dictionary<string, object>()
            {
                { "msg", "Migration: [level 6 buildings] - downgraded " + affectedCount + " buildings" }
            };

            TrackingService.Track("dev_log", fieldValues);
        }
    }
}
