/*
 * Chooses how many flowers to add during a volume migration from a list of threshold steps. Init
 * stores the list, and FlowersToAdd finds the step for the given current maximum and returns its
 * Delta.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
    public class VolumesMigrationConfig
    {
        [JsonProperty("orig")]
        public int MaxFlowerThreshold;

        [JsonProperty("delta")]
        public int Delta;
    }

    public class VolumesMigrationConfigService
    {
        private List<VolumesMigrationConfig> configs;

        public void Init(List<VolumesMigrationConfig> configs)
        {
            this.configs = configs;
        }

        public virtual int FlowersToAdd(int currentMaxFlowers)
        {
            var config = FindConfig(currentMaxFlowers);
            return config.Delta;
        }

        /// <summary>
        /// Scans the list in order and takes the entry just before the first whose threshold
        /// exceeds the value. With thresholds 10, 20, 30: a value of 15 picks the entry for 10, a
        /// value of 5 picks index 0 because of the clamp, and 30 or more picks the last entry. An
        /// empty list makes Last throw.
        /// </summary>
        private VolumesMigrationConfig FindConfig(int currentMaxFlowers)
        {
            VolumesMigrationConfig selectedConfig = null;
            for (int i = 0; i < configs.Count; ++i)
            {
                var config = configs[i];
                if (config.MaxFlowerThreshold > currentMaxFlowers)
                {
                    selectedConfig = configs[Mathf.Clamp(i - 1, 0, configs.Count)];
                    break;
                }
            }

            if (selectedConfig == null)
            {
                selectedConfig = configs.Last();
            }

            return selectedConfig;
        }
    }
}
