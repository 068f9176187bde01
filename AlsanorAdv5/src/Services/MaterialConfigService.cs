/*
 * JSON shapes for materials. Each material has an id, a cost, a rarity and a maximum amount, and
 * each compensation entry pairs a rarity with a reward; MaterialsConfig holds both arrays.
 */
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class MaterialCompensationConfig
    {
        [JsonProperty("rarity")]
        public Rarity Rarity;

        [JsonProperty("reward")]
        public RewardConfig Reward;
    }

    public class MaterialConfig
    {
        [JsonProperty("id")]
        public string Id;

        [JsonProperty("cost")]
        public CostConfig Cost;

        [JsonProperty("rarity")]
        public Rarity Rarity;

        [JsonProperty("max_amount")]
        public int MaxAmount;
    }

    public class MaterialsConfig
    {
        [JsonProperty("materials")]
        public MaterialConfig[] Materials;

        [JsonProperty("compensations")]
        public MaterialCompensationConfig[] Compensations;
    }
}
