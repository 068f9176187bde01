/*
 * Builds and evaluates the requirement list of a RequirementsConfig. CreateRequirements, run from
 * the config's OnDeserialized hook, turns each set field into a requirement object. Version 1
 * numeric fields count as set when above zero, and version 2 comparator strings count as set when
 * not null. Evaluation then works on AllRequirements alone: every entry must be met, the entry
 * count serves as priority, and type lookups match exact types.
 */
using System;
using System.Linq;
using Alsanor.Core.Extensions;

namespace Alsanor.Adv5.Services
{
    public static class RequirementsExtension
    {
        private const double DefaultSeasonal = 0.0d;
        private const int DefaultStarLevel = 0;
        private const int DefaultPlayableSceneNumber = 0;
        private const int DefaultResource = 0;
        private static readonly DateTime DefaultDate = System.DateTime.MinValue;

        public static int GetPriority(this RequirementsConfig config)
        {
            // A config with more requirements gets a higher priority: a level requirement plus a
            // coins requirement scores 2, and a config with none scores 0.
            return config.AllRequirements.Count;
        }

        public static bool AreRequirementsMet(this RequirementsConfig config, RequirementProgress currentProgress)
        {
            // All on an empty list is true, so a config without requirements is always met.
            return config.AllRequirements.All(r => r.IsMet(currentProgress));
        }

        public static bool HasRequirement<T>(this RequirementsConfig config)
        {
            // Compares exact runtime types, so subclasses of T do not count.
            return config.AllRequirements.Any(req => req.GetType() == typeof(T));
        }

        public static RequirementsConfig CreateRequirements(this RequirementsConfig config)
        {
            // Appends to AllRequirements without clearing it, so a second call adds every
            // requirement again. When the V1 and V2 fields for the same resource are both set,
            // each adds an entry, and both must then be met.
            CreateRequirementsV1(config);
            CreateRequirementsV2(config);
            return config;
        }

        private static void CreateRequirementsV1(RequirementsConfig config)
        {
            // Zero is the unset default for these fields, so only positive values add a
            // requirement; the max values are passed as read, including zero.
            if (config.StarLevel > DefaultStarLevel)
            {
                config.AllRequirements.Add(new StarRequirement(config.StarLevel, config.StarLevelMax));
            }

            if (config.PlayableSceneNumber > DefaultPlayableSceneNumber)
            {
                config.AllRequirements.Add(new PlayableSceneRequirement(config.PlayableSceneNumber, config.PlayableSceneNumberMax));
            }

            // Only a start date later than DateTime.MinValue adds a date requirement; the end date
            // is passed as read.
            if (config.StartDate > DefaultDate)
            {
                config.AllRequirements.Add(new DateRequirement(config.StartDate, config.EndDate));
            }

            if (config.SeasonalV1 > DefaultSeasonal)
            {
                config.AllRequirements.Add(new SeasonalRequirementV1(config.SeasonalV1));
            }

            if (config.CoinsV1 > DefaultResource)
            {
                config.AllRequirements.Add(new CoinRequirement(config.CoinsV1));
            }

            if (config.DiamondsV1 > DefaultResource)
            {
                config.AllRequirements.Add(new DiamondRequirement(config.DiamondsV1));
            }

            if (config.CompassesV1 > DefaultResource)
            {
                config.AllRequirements.Add(new CompassRequirement(config.CompassesV1));
            }

            if (config.EnergyV1 > DefaultSeasonal)
            {
                config.AllRequirements.Add(new EnergyRequirementV1(config.EnergyV1));
            }

            if (config.MasteryBoxesV1 > DefaultResource)
            {
                config.AllRequirements.Add(new MasteryBoxRequirement(config.MasteryBoxesV1));
            }

            if (config.StarBoxesV1 > DefaultResource)
            {
                config.AllRequirements.Add(new StarBoxRequirement(config.StarBoxesV1));
            }

            if (config.StarBoostersV1 > DefaultResource)
            {
                config.AllRequirements.Add(new StarBoosterRequirement(config.StarBoostersV1));
            }
        }

        private static void CreateRequirementsV2(RequirementsConfig config)
        {
            // Any non-null text adds a requirement, and the raw comparator text, such as ">2",
            // goes to the constructor unchanged.
            if (config.Seasonal.IsNotNull())
            {
                config.AllRequirements.Add(new SeasonalRequirement(config.Seasonal));
            }

            if (config.Energy.IsNotNull())
            {
                config.AllRequirements.Add(new EnergyRequirement(config.Energy));
            }
            if (config.Diamonds.IsNotNull())
            {
                config.AllRequirements.Add(new DiamondRequirement(config.Diamonds));
            }
            if (config.Coins.IsNotNull())
            {
                config.AllRequirements.Add(new CoinRequirement(config.Coins));
            }
            if (config.Compasses.IsNotNull())
            {
                config.AllRequirements.Add(new CompassRequirement(config.Compasses));
            }
            if (config.MasteryBoxes.IsNotNull())
            {
                config.AllRequirements.Add(new MasteryBoxRequirement(config.MasteryBoxes));
            }
            if (config.StarBoxes.IsNotNull())
            {
                config.AllRequirements.Add(new StarBoxRequirement(config.StarBoxes));
            }
            if (config.StarBoosters.IsNotNull())
            {
                config.AllRequirements.Add(new StarBoosterRequirement(config.StarBoosters));
            }
        }
    }
}
