/*
 * Picks two personalisation attributes by id, "5" for gross transactions and "8" for days till
 * churn, and parses their string values on demand. Init must run first, because both queries read
 * the fields it sets. A value that lacks HasValue or fails to parse reads as 0.
 */
using System.Globalization;
using System.Linq;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
  public class PersonalisationConfigService
  {
    private const string TransactionsGrossId = "5";
    private const string DaysTillChurnId = "8";
    private OptionalResult<PersonalisationAttributeConfig> transactionsGross;
    private OptionalResult<PersonalisationAttributeConfig> daysTillChurn;

    public void Init(PersonalisationConfig personalisationConfig)
    {
      // FirstOrDefault keeps the first match when ids repeat and yields null when none matches.
      this.transactionsGross = Alsanor.Coroutines.OptionalResult.Create(
          personalisationConfig.Attributes.FirstOrDefault(
              attribute => attribute.Id == PersonalisationConfigService.TransactionsGrossId));
      this.daysTillChurn = Alsanor.Coroutines.OptionalResult.Create(
          personalisationConfig.Attributes.FirstOrDefault(
              attribute => attribute.Id == PersonalisationConfigService.DaysTillChurnId));
    }

    public float CurrentSpentAmount()
    {
      float result;
      // Uses invariant culture and allows thousands separators, so "1,234.50" gives 1234.5.
      return !this.transactionsGross.HasValue || !float.TryParse(this.transactionsGross.Value.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result) ? 0.0f : result;
    }

    public int DaysTillChurn()
    {
      int result;
      return !this.daysTillChurn.HasValue || !int.TryParse(this.daysTillChurn.Value.Value, out result) ? 0 : result;
    }
  }
}
