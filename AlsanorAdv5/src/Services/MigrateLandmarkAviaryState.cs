/*
 * Supplies AddLandmarkMigration with landmark id "54" and the fixed position (58, 71) through its
 * two overrides.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class MigrateLandmarkAviaryState : AddLandmarkMigration 
    {
        private const string LandmarkId = "54";

        protected override string GetLandmarkId()
        {
            return LandmarkId;
        }

        protected override IntVector GetLandmarkPosition()
        {
            return new IntVector(58, 71);
        }
    }
}
