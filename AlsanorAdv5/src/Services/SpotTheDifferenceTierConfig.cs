/*
 * Describes one spot-the-difference tier bound from config keys, with an extension method that
 * picks the difference count for a star level.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public static class SpotTheDifferenceTierConfigExtensions
    {
        /// <summary>
        /// Maps star levels 0 to 4 onto the matching per-star fields, and any other level, negative
        /// or above 4, returns 0. For example, level 2 with "star_2_diff": 7 returns 7, while level
        /// 5 returns 0. There is no fallback to DifferencesCount, so an absent per-star key also
        /// yields 0.
        /// </summary>
        public static int GetDifferenceCountAtStar(this SpotTheDifferenceTierConfig config, int starLevel)
        {
            switch (starLevel)
            {
                case 0:
                    return config.DifferenceCountStar0;
                case 1:
                    return config.DifferenceCountStar1;
                case 2:
                    return config.DifferenceCountStar2;
                case 3:
                    return config.DifferenceCountStar3;
                case 4:
                    return config.DifferenceCountStar4;
                default:
                    return 0;
            }
        }
    }

    public class SpotTheDifferenceTierConfig
    {
        [JsonProperty("tier_number")] public int Tier;

        [JsonProperty("differences")] public int DifferencesCount;

        [JsonProperty("objects")] public int ObjectsCount;

        // support for per-star configuration
        [DefaultValue(0)]
        [JsonProperty("star_0_diff")] public int DifferenceCountStar0;

        [DefaultValue(0)]
        [JsonProperty("star_1_diff")] public int DifferenceCountStar1;

        [DefaultValue(0)]
        [JsonProperty("star_2_diff")] public int DifferenceCountStar2;

        [DefaultValue(0)]
        [JsonProperty("star_3_diff")] public int DifferenceCountStar3;

        [DefaultValue(0)]
        [JsonProperty("star_4_diff")] public int DifferenceCountStar4;

        /// <summary>
        /// The scoring values are plain integers with no initializers, so any missing key leaves 0.
        /// </summary>
        [JsonProperty("sc_item_base")] public int BaseScorePerItem;

        [JsonProperty("sc_bonus_sec")] public int BonusScorePerSecond;

        [JsonProperty("sc_penalty_acc")] public int PenaltyPerMistap;

        [JsonProperty("sc_penalty_hint")] public int PenaltyPerHint;

        [JsonProperty("sc_bonus_win")] public int BonusScorePerWin;

        [JsonProperty("sc_mbonus_hint")] public int BonusScorePerUnhintedWin;

        [JsonProperty("sc_mbonus_acc")] public int BonusScorePerPerfectWin;

        [JsonProperty("complete_scene_add")] public int SceneCompletionBonus;

    }
}
