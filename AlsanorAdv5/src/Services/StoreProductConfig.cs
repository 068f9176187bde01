/*
 * One store product with id, category, USD price, rewards and active flag, plus a cost parsed by
 * CostConfigConverter.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
  public class StoreProductConfig
  {
    [JsonProperty("prod_id")] public string Id;

    [JsonProperty("category")] public StoreCategory Category;

    [JsonProperty("price")] public float USDPrice;

    [JsonProperty("rewards")] public RewardConfig[] Rewards = new RewardConfig[0];

    [DefaultValue(true)]
    [JsonProperty("active")] public bool IsActive = true;

    /// <summary>
    /// Stays CostConfig.Empty when "cost" is absent.
    /// </summary>
    [JsonProperty("cost")] public CostConfig Cost = CostConfig.Empty;
  }
}
