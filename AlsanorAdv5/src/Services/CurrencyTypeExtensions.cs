/*
 * Maps a CurrencyType to a text icon constant, a lowercase name and a ResourceType. Tips pairs
 * with the Tip icon and the Heart resource.
 */
using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
  public static class CurrencyTypeExtensions
  {
    public static TextMeshProConstants ToTextMeshProIcon(this CurrencyType type)
    {
      switch (type)
      {
        case CurrencyType.Coins:
          return TextMeshProConstants.Coins;
        case CurrencyType.Diamonds:
          return TextMeshProConstants.Diamonds;
        case CurrencyType.Compasses:
          return TextMeshProConstants.Compass;
        case CurrencyType.Tips:
          return TextMeshProConstants.Tip;
        // None and any other unlisted value get the Empty icon instead of failing.
        default:
          return TextMeshProConstants.Empty;
      }
    }

    /// <summary>
    /// Lowercases the enum name, so Compasses becomes "compasses".
    /// </summary>
    public static string AsString(this CurrencyType type) => type.ToString().ToLower();

    public static ResourceType ToResourceType(this CurrencyType type)
    {
      switch (type)
      {
        case CurrencyType.Coins:
          return ResourceType.Coin;
        case CurrencyType.Diamonds:
          return ResourceType.Diamond;
        case CurrencyType.Compasses:
          return ResourceType.Compass;
        case CurrencyType.Tips:
          return ResourceType.Heart;
        // Unlisted values such as None are logged through Unity before the same exception is
        // thrown. Callers must therefore filter out None first, as RewardConfig's GetResourceType
        // does.
        default:
          var exception = new System.Exception(string.Format("Could not convert CurrencyType of {0} to ResourceType!", type));
          Debug.LogException(exception);
          throw exception;
      }
    }
  }
}
