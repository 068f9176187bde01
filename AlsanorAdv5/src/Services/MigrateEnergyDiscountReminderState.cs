/*
 * Puts a player whose energy discount funnel is in any state other than None or NewSession back to
 * HasSeenTutorial, but only when their scene discount time still holds DateTime.MinValue, the
 * default of a DateTime that was never set.
 */
using System;
using Alsanor.Adv5.Tutorial;

namespace Alsanor.Adv5.Services
{
    // Energy Discount was always enabled after tutorial
    // so we need migrate
    public class MigrateEnergyDiscountReminderState : IMigration
    {
        public void Migrate(GameState gameState)
        {
            if (gameState.UserState.Tutorial.EnergyDiscountState == FunnelEnergyDiscountState.None || 
                gameState.UserState.Tutorial.EnergyDiscountState == FunnelEnergyDiscountState.NewSession) return;

            var userHasUnseenSession = gameState.UserState.EnergyState.SceneDiscount == DateTime.MinValue;

            if(userHasUnseenSession)
            {
                gameState.UserState.Tutorial.EnergyDiscountState = FunnelEnergyDiscountState.HasSeenTutorial;
            }
        }
    }
}
