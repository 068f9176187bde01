/*
 * One starbox card entry with its rarity, raw frequency and reward.
 */
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
  public class StarBoxCardConfig
  {
    [JsonProperty("card_id")] public string CardId;

    [JsonProperty("rarity")] public Rarity Rarity;

    [JsonProperty("raw_frequency")] public int RawFrequency;

    [JsonProperty("reward")] public RewardConfig Reward;

    /// <summary>
    /// A shared instance whose reward type is Invalid, so IsInvalid on its Reward is true.
    /// </summary>
    [JsonIgnore]
    public static StarBoxCardConfig Invalid = new StarBoxCardConfig { Reward = new RewardConfig() { Type = RewardType.Invalid } };
  }
}
