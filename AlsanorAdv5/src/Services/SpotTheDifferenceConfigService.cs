/*
 * Supplies spot-the-difference event data. ClubEventsConfig binds the tier list from "mode_std",
 * the service copies it in Init and serves tiers by position, and the scene list is fixed in code,
 * independent of the configuration.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class ClubEventsConfig
    {
        [JsonProperty("mode_std")]
        public SpotTheDifferenceTierConfig[] SpotTheDifferenceConfig;
    }

    public class SpotTheDifferenceConfigService
    {
        List<SpotTheDifferenceTierConfig> spotTheDifferenceTierConfigs;
    
        List<string> eventScenes = new List<string>()
        {
            "061-01", "055-01", "015-02", "057-02", "001-01", "024-05", "017-01", "042-01", "064-01", "009-03", "033-01",
            "018-05", "007-02", "051-03", "039-02", "045-01", "022-05", "061-02", "030-03"
        };

        public void Init(ClubEventsConfig clubEventsConfig)
        {
            spotTheDifferenceTierConfigs = new List<SpotTheDifferenceTierConfig>(clubEventsConfig.SpotTheDifferenceConfig);
        }

        /// <summary>
        /// The tier argument is a zero-based list index, not the Tier field. Init must run first,
        /// and an index outside the list throws.
        /// </summary>
        public SpotTheDifferenceTierConfig GetTierConfig(int tier)
        {
            return spotTheDifferenceTierConfigs[tier];
        }

        public IEnumerable<string> GetEventScenes()
        {
            return eventScenes;
        }

        public int GetScenesCount()
        {
            return eventScenes.Count;
        }
    }
}
