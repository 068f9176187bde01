/*
 * One starbox info row with id, item type, amount, odds, chance and order, each bound to its
 * snake_case JSON key.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
  public class StarBoxItemInfoConfig
  {
    [JsonProperty("id")] public string Id;

    [JsonProperty("reward_type")] public StarBoxItemInfoType RewardType;

    [JsonProperty("amount")] public int Amount;

    [JsonProperty("odds")] public int Odds;

    [JsonProperty("chance")] public int Chance;

    [JsonProperty("order")] public int Order;
  }
}
