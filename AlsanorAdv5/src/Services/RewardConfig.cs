/*
 * Holds one reward entry (type, id and amount) along with extensions that classify it. For
 * currency rewards the id names the currency: GetCurrencyType title-cases and parses it with None
 * as the default, and GetResourceType, IsRewardDiamonds and IsRewardCoins build on that.
 * ToTextMeshProIcon instead compares ids against fixed lowercase strings.
 */
using Newtonsoft.Json;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
  public class RewardConfig
  {
    [JsonProperty("type")] public RewardType Type;

    [JsonProperty("id")] public string Id;

    [JsonProperty("amount")] public int Amount;
  }

  public static class RewardConfigExtensions
  {
    public static bool IsRewardIso(this RewardConfig config) => config.Type == RewardType.Iso;

    public static bool IsRewardDiamonds(this RewardConfig config) => config.Type == RewardType.Currency && GetCurrencyType(config) == CurrencyType.Diamonds;

    public static bool IsRewardCoins(this RewardConfig config) => config.Type == RewardType.Currency && GetCurrencyType(config) == CurrencyType.Coins;

    public static CurrencyType GetCurrencyType(this RewardConfig config)
    {
      // A null or empty id gives None without parsing. The Type field is not consulted, so any
      // reward whose id parses as a currency counts as that currency.
      return (config.Id.IsNullOrEmpty()) ? CurrencyType.None :
             config.Id.ToTitleCase().Parse(CurrencyType.None);
    }

    public static ResourceType GetResourceType(this RewardConfig config)
    {
      // Coin is the result when neither the currency id nor any Type case applies.
      ResourceType returnType = ResourceType.Coin;
      // Checking for None first keeps ToResourceType, which throws on None, away from non-currency
      // rewards.
      if (config.GetCurrencyType() != CurrencyType.None)
      {
        returnType = config.GetCurrencyType().ToResourceType();
      }
      else
      {
        switch (config.Type)
        {
          case RewardType.Energy:
          case RewardType.Energyrefill:
            returnType = ResourceType.Energy;
            break;
          case RewardType.Starbox:
            // A starbox whose id equals MasteryBox, ignoring case, becomes Masterybox; for
            // example, the id "masterybox".
            returnType = config.IsMasteryBox() ? ResourceType.Masterybox : ResourceType.Starbox;
            break;
          case RewardType.Consumable:
            returnType = ResourceType.Starboost;
            break;
          case RewardType.Drink:
            returnType = ResourceType.Drink;
            break;
          case RewardType.Drinkupgrade:
            returnType = ResourceType.Drinkupgrade;
            break;
          case RewardType.Avatar:
            returnType = ResourceType.Avatar;
            break;
          default:
            break;
        }
      }

      return returnType;
    }

    public static bool IsMasteryBox(this RewardConfig config) => string.Equals(config.Id, BoxType.MasteryBox.ToString(), System.StringComparison.OrdinalIgnoreCase);

    public static Rarity GetMaterialRarity(this RewardConfig config) =>
        config.Id.ToTitleCase().Parse(Rarity.None);

    public static bool IsInvalid(this RewardConfig config) => config.Type == RewardType.Invalid || config.Type == RewardType.Next;
    
    public static TextMeshProConstants ToTextMeshProIcon(this RewardConfig rewardConfig)
    {
      // A null config gets the Empty icon rather than an exception.
      if (rewardConfig == null)
      {
        return TextMeshProConstants.Empty;
      }
      // Each id is matched only together with its matching Type, so a Currency reward with id
      // "starboost" falls through to Empty.
      if (rewardConfig.Type == RewardType.Currency && rewardConfig.Id.IsEqualIgnoringCase("coins"))
      {
        return TextMeshProConstants.Coins;
      }

      if (rewardConfig.Type == RewardType.Consumable && rewardConfig.Id.IsEqualIgnoringCase("starboost"))
      {
        return TextMeshProConstants.StarBoost;
      }

      if (rewardConfig.Type == RewardType.Currency && rewardConfig.Id.IsEqualIgnoringCase("diamonds"))
      {
        return TextMeshProConstants.Diamonds;
      }

      if (rewardConfig.Type == RewardType.Currency && rewardConfig.Id.IsEqualIgnoringCase("compasses"))
      {
        return TextMeshProConstants.Compass;
      }

      if (rewardConfig.Type == RewardType.Starbox && rewardConfig.Id.IsEqualIgnoringCase("masterybox"))
      {
        return TextMeshProConstants.MasteryBox;
      }

      if (rewardConfig.Type == RewardType.Starbox && rewardConfig.Id.IsEqualIgnoringCase("starbox"))
      {
        return TextMeshProConstants.StarBox;
      }

      // && binds tighter than ||, so every Energy reward gets this icon whatever its id, while
      // Energyrefill needs an id containing "energy", such as "energy_small".
      if (rewardConfig.Type == RewardType.Energy ||
          rewardConfig.Type == RewardType.Energyrefill && rewardConfig.Id.ToLowerInvariant().Contains("energy"))
      {
        return TextMeshProConstants.Energy;
      }

      return TextMeshProConstants.Empty;
    }
  }
}
