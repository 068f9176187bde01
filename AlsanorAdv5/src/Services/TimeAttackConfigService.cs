/*
 * Holds the time-attack config passed to Init and hands out its parts; calls before Init fail.
 */
using System.Linq;

namespace Alsanor.Adv5.Services
{
    public class TimeAttackConfigService
    {
        TimeAttackConfig config;

        public void Init(TimeAttackConfig config)
        {
            this.config = config;
        }

        public TimeAttackDifficultyConfig DifficultyConfigAtTier(int tier)
        {
            // Throws InvalidOperationException when no entry has this tier; with duplicate tiers
            // the first in list order wins.
            return this.config.Difficulties.First(c => c.Tier == tier);
        }

        public TimeAttackBonusConfig BonusConfig()
        {
            return this.config.BonusConfig;
        }

        public TimeAttackGeneralConfig GeneralConfig()
        {
            return this.config.GeneralConfig;
        }
    }
}
