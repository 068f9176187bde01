/*
 * Supplies AddLandmarkMigration with the MountainChateauId from LandmarkConstants and the fixed
 * position (90, 77) through its two overrides.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Landmark;

namespace Alsanor.Adv5.Services
{
    public class MigrateLandmarkMountainChateauState : AddLandmarkMigration 
    {
        protected override string GetLandmarkId()
        {
            return LandmarkConstants.MountainChateauId;
        }

        protected override IntVector GetLandmarkPosition()
        {
            return new IntVector(90, 77);
        }
    }
}
