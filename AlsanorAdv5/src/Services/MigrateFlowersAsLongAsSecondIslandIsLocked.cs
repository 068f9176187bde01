namespace Alsanor.Adv5.Services
{
    /*
     * This case was only necessary because of a critical bug in release 4.1.13-universal
     * Most things were moved forward, but not this bit of code.
     * It was never supposed to be executed a second time.
     */
    public class MigrateFlowersAsLongAsSecondIslandIsLocked : IMigration
    {
        [Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }

        public void Migrate(GameState gameState)
        {
            // Unlike MigrateFlowers, this overwrites the count whenever Island_2 is not uncovered,
            // even if it is nonzero, and credits every flower to Island_1.
            if(!gameState.UserState.IslandState.UncoveredIslands.Contains(IslandId.Island_2))
            {
                int currentFlowers = GetCurrentFlowers(gameState);
                gameState.UserState.FlowerState.CurrentFlowers = currentFlowers;
                // The indexer adds or replaces the Island_1 entry, so the per-island count matches
                // the overall count.
                gameState.UserState.FlowerState.FlowersPerIsland[IslandId.Island_1] = currentFlowers;
            }
        }
        
        /// <summary>
        /// Items without a config are skipped, and the same true flag is passed as in
        /// MigrateFlowers.
        /// </summary>
        private int GetCurrentFlowers(GameState gameState)
        {
            int flowers = 0;
            foreach (IsoItemState itemState in gameState.UserState.IsoItemState)
            {
                var config = this.IsoItemConfigService.GetConfig(itemState.Id);
                if (config.HasValue)
                {
                    flowers += itemState.GetFlowers(config.Value, true);
                }
            }

            return flowers;
        }
    }
}
