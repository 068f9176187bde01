/*
 * Converts a cost into a DooberResource through CurrencyType.ToResourceType, which throws for
 * None, for example on CostConfig.Empty.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
  public static class CostConfigExtensions
  {
    public static DooberResource ToDooberResource(this CostConfig costConfig)
    {
      ResourceType resourceType = costConfig.CurrencyType.ToResourceType();
      return new DooberResource { Type = resourceType, Amount = costConfig.Amount, };
    }

    public static DooberResource ToDooberResourceNegated(this CostConfig costConfig)
    {
      // Only the local copy is negated: Coins 50 becomes Coin -50 and the caller's value is
      // unchanged.
      costConfig.Amount = costConfig.Amount * -1;
      return costConfig.ToDooberResource();
    }
  }
}
