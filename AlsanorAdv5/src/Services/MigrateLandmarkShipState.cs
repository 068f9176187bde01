/*
 * Supplies AddLandmarkMigration with the ShipId from LandmarkConstants and the fixed position (61,
 * 90) through its two overrides.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Landmark;

namespace Alsanor.Adv5.Services
{
    public class MigrateLandmarkShipState : AddLandmarkMigration 
    {
        protected override string GetLandmarkId()
        {
            return LandmarkConstants.ShipId;
        }

        protected override IntVector GetLandmarkPosition()
        {
            return new IntVector(61, 90);
        }
    }
}
