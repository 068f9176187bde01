/*
 * Supplies AddLandmarkMigration with the WeddingChapelId from LandmarkConstants and the fixed
 * position (64, 37) through its two overrides.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Landmark;

namespace Alsanor.Adv5.Services
{
    public class MigrateLandmarkWeddingChapelState : AddLandmarkMigration 
    {
        protected override string GetLandmarkId()
        {
            return LandmarkConstants.WeddingChapelId;
        }

        protected override IntVector GetLandmarkPosition()
        {
            return new IntVector(64, 37);
        }
        
    }
}
