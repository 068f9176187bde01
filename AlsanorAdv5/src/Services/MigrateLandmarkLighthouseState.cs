/*
 * Supplies AddLandmarkMigration with the lighthouse id and position (33, 51). In
 * DoAdditionalMigration, which receives the created landmark state, it also gives that landmark
 * base flowers, raises the player's maximum flowers by the same amount and marks the landmark
 * tutorial unseen.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Landmark;

namespace Alsanor.Adv5.Services
{
    public class MigrateLandmarkLighthouseState : AddLandmarkMigration 
    {
        [Inject] public LandmarkMigrationConfigService LandmarkMigrationConfigService { private get; set; }

        protected override string GetLandmarkId()
        {
            return LandmarkConstants.LighthouseId;
        }

        protected override IntVector GetLandmarkPosition()
        {
            return new IntVector(33, 51);
        }

        /// <summary>
        /// The flower amount comes from LandmarkMigrationConfigService, given the current maximum
        /// and the item list, and is read before MaxFlowers is raised.
        /// </summary>
        protected override void DoAdditionalMigration(IsoItemState createdLandmarkState, GameState gameState)
        {
            int flowersToAdd = this.LandmarkMigrationConfigService.FlowersToAdd(gameState.UserState.FlowerState.MaxFlowers, gameState.UserState.IsoItemState);
            createdLandmarkState.BaseFlowers = flowersToAdd;
            
            gameState.UserState.Tutorial.HasSeenLandmarkTutorial = false;
            gameState.UserState.FlowerState.MaxFlowers += flowersToAdd;
        }
    }
}
