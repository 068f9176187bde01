/*
 * Helpers that read price and currency from the Unity product metadata and pick reward or cost
 * details from the product config.
 */
using System.Linq;

namespace Alsanor.Adv5.Services {
  public static class StoreProductExtensions {
    public static decimal LocalizedPrice(this StoreProduct product) {
      return product.Product.metadata.localizedPrice;
    }

    public static string LocalizedPriceString(this StoreProduct product) {
      return product.Product.metadata.localizedPriceString;
    }

    public static string IsoCurrencyCode(this StoreProduct product) {
      return product.Product.metadata.isoCurrencyCode;
    }

    public static RewardConfig SingleReward(this StoreProduct product) {
      // Throws unless the product has exactly one reward.
      return product.Config.Rewards.Single();
    }

    public static RewardConfig SingleRewardOrDefault(this StoreProduct product, RewardType rewardType) {
      // Returning early when the count is not one keeps SingleOrDefault from throwing. A single
      // reward of another type still yields null.
      if (product.Config.Rewards.Length != 1) {
        return null;
      }

      return product.Config.Rewards.SingleOrDefault(reward => reward.Type == rewardType);
    }

    public static RewardConfig SingleRewardOrDefault(this StoreProduct product, CurrencyType currencyType) {
      // Yields the config only for a single currency reward whose currency matches, and null
      // otherwise.
      RewardConfig config = product.SingleRewardOrDefault(RewardType.Currency);
      return config == null || config.GetCurrencyType() != currencyType ? null : config;
    }

    public static string GetTitleTextKey(this StoreProduct product) {
      string rewardId = product.SingleReward().Id;
      // A reward id "gold" with product id "pack1" gives "popup.gold.pack1.title"; like
      // SingleReward, this throws without exactly one reward.
      return $"popup.{rewardId}.{product.Config.Id}.title";
    }

    public static bool DoesCostDiamonds(this StoreProduct product) {
      CostConfig cost = product.Config.Cost;
      // A diamond cost with amount zero returns false.
      return cost != CostConfig.Empty && cost.CurrencyType == CurrencyType.Diamonds && cost.Amount > 0;
    }
  }
}
