using System.Collections.Generic;
using System.Linq;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// How many flowers a landmark added by a migration brings. The steps pair an old flower
    /// threshold (the landmark's flowers before the migration) with the new one; a player gets
    /// the new flowers of the highest step that the player's maximum flowers reach.
    /// </summary>
    public class LandmarkMigrationConfigService
    {
        private List<LandmarkMigrationConfig> configs = new List<LandmarkMigrationConfig>();

        public void Init(List<LandmarkMigrationConfig> migrationConfigs)
        {
            configs = migrationConfigs != null
                ? migrationConfigs.Where(config => config != null).OrderBy(config => config.OldFlowerThreshold).ToList()
                : new List<LandmarkMigrationConfig>();
        }

        /// <summary>
        /// The difference between the new and the old threshold of the highest step whose old
        /// threshold maxFlowers reaches, so the player stands as far along the new thresholds as
        /// along the old ones; never negative, and nothing when no step is reached.
        /// </summary>
        public int FlowersToAdd(int maxFlowers, List<IsoItemState> isoItems)
        {
            var step = configs.LastOrDefault(config => maxFlowers >= config.OldFlowerThreshold);
            return step == null ? 0 : System.Math.Max(0, step.NewFlowerThreshold - step.OldFlowerThreshold);
        }
    }
}
