/*
 * Fills in the player's current flower count when it is zero by summing the flowers of every
 * placed item whose config can be found; a nonzero count is kept as it is.
 */
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    public class MigrateFlowers : IMigration 
    {
        [Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }

        public void Migrate(GameState gameState)
        {
            if(gameState.UserState.FlowerState.CurrentFlowers == 0)
            {
                int currentFlowers = GetCurrentFlowers(gameState);
                gameState.UserState.FlowerState.CurrentFlowers = currentFlowers;
            }

        }
        
        /// <summary>
        /// Items whose Id yields no config are skipped and add nothing, so an empty item list, or
        /// one with only unknown ids, returns 0 and the count stays zero.
        /// </summary>
        private int GetCurrentFlowers(GameState gameState)
        {
            int flowers = 0;
            foreach (IsoItemState itemState in gameState.UserState.IsoItemState)
            {
                OptionalResult<IsoItemConfig> config = this.IsoItemConfigService.GetConfig(itemState.Id);
                if (config.HasValue)
                {
                    flowers += itemState.GetFlowers(config.Value, true);
                }
            }

            return flowers;
        }
    }
}
