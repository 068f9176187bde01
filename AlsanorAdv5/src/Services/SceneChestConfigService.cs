using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public static class ChestConfigExtensions
    {
        public static string GetSpriteName(this SceneChestConfig.ChestConfig config)
        {
            return $"shared_ic_chest_{config.Rarity.ToString().ToLowerInvariant()}";
        }
    }

    public class SceneChestConfig
    {
        [JsonProperty("chests")]
        public ChestConfig[] Chests = new ChestConfig[0];

        [JsonProperty("rarities")]
        public RarityConfig[] RarityDropTables = new RarityConfig[0];

        public class ChestConfig
        {
            [JsonProperty("id")]
            public string Id;

            [JsonProperty("rarity")]
            public Rarity Rarity;

            [JsonProperty("raw_frequency")]
            public int RawFrequency;

            [JsonProperty("reward")]
            public RewardConfig Reward;
        }

        public class RarityConfig
        {
            [JsonProperty("rarity")]
            public Rarity Rarity;
            [JsonProperty("raw_frequency")]
            public int RawFrequency;
        }
    }
}
