/*
 * Finds the first placed item with landmark id "52" and, if its base flowers are still zero, adds
 * a flower amount from VolumesMigrationConfigService to both that landmark's base flowers and the
 * player's maximum flowers.
 */
namespace Alsanor.Adv5.Services
{
    public class MigrateVolumesBalancing : IMigration
    {
        public const string PirateShipLandmarkId = "52";

        [Inject] public VolumesMigrationConfigService VolumesMigrationConfigService { private get; set; }

        public void Migrate(GameState gameState)
        {
            IsoItemState pirateShip = FindLandmark(gameState, PirateShipLandmarkId);
            // A nonzero BaseFlowers stops the addition, so a landmark that already has flowers is
            // not topped up again; with no such landmark, nothing happens.
            if(pirateShip != null && pirateShip.BaseFlowers == 0)
            {
                AddFlowerDeficit(gameState, pirateShip);   
            }
        }

        private void AddFlowerDeficit(GameState gameState, IsoItemState landmark)
        {
            // The deficit is computed from MaxFlowers before MaxFlowers is raised.
            int flowerDeficit = this.VolumesMigrationConfigService.FlowersToAdd(gameState.UserState.FlowerState.MaxFlowers);
            landmark.BaseFlowers += flowerDeficit;
            gameState.UserState.FlowerState.MaxFlowers += flowerDeficit;
        }

        private static IsoItemState FindLandmark(GameState gameState, string id)
        {
            foreach (IsoItemState itemState in gameState.UserState.IsoItemState)
            {
                if (itemState.Id == id)
                {
                    return itemState;
                }
            }

            return null;
        }
    }
}
