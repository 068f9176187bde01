/*
 * A currency type paired with an integer amount, read from JSON through CostConfigConverter.
 * Adding or subtracting two costs asserts that they share a currency and keeps the left operand's
 * type. For example, Coins 10 minus Coins 3 gives Coins 7, and a result may go below zero.
 */
using Alsanor.Adv5.Core;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
  [JsonConverter(typeof(CostConfigConverter))]
  public struct CostConfig
  {
    public static CostConfig Empty = new CostConfig { CurrencyType = CurrencyType.None, Amount = 0, };

    public int Amount;
    public CurrencyType CurrencyType;

    #region Operators

    public static CostConfig operator -(CostConfig a, CostConfig b)
    {
      Core.Assert.That(a.CurrencyType == b.CurrencyType, string.Format("Cost configs are not from the same type: {0} != {1}", a, b));
      return new CostConfig {
        CurrencyType = a.CurrencyType, Amount = a.Amount - b.Amount,
      };
    }

    public static CostConfig operator +(CostConfig a, CostConfig b)
    {
      Core.Assert.That(a.CurrencyType == b.CurrencyType, string.Format("Cost configs are not from the same type: {0} != {1}", a, b));

      return new CostConfig {
        CurrencyType = a.CurrencyType, Amount = a.Amount + b.Amount,
      };
    }

    /// <summary>
    /// Equality is the struct's field-by-field Equals, so Coins 0 and None 0 are unequal.
    /// </summary>
    public static bool operator ==(CostConfig a, CostConfig b) => a.Equals(b);

    public static bool operator !=(CostConfig a, CostConfig b) => !a.Equals(b);

    #endregion

    public override string ToString() => $"type: {CurrencyType.ToString()}, amount: {Amount}";
  }
}
