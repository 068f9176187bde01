/*
 * Sets the player's energy discount funnel state to None with no condition, overwriting whatever
 * step was stored.
 */
using Alsanor.Adv5.Tutorial;

namespace Alsanor.Adv5.Services
{
    public class MigrateInitialEnergyDiscountState : IMigration
    {
        public void Migrate(GameState gameState)
        {
            gameState.UserState.Tutorial.EnergyDiscountState = FunnelEnergyDiscountState.None;
        }
    }
}
