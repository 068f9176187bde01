/*
 * Turns a JSON object such as {"coins": 5} into a CostConfig. Writing is turned off, so
 * serialization falls back to Json.NET's default handling of the struct.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Alsanor.Adv5.Services
{
  public class CostConfigConverter : JsonConverter
  {
    private const string DiamondsKey = "diamonds";
    private const string CoinsKey = "coins";
    private const string CompassesKey = "compasses";
    private const string HeartsKey = "hearts";

    public override bool CanWrite => false;

    public override bool CanConvert(Type objectType) => objectType == typeof(CostConfig);

    public override object ReadJson
      (Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
    {
      CostConfig configResult = default(CostConfig);

      // Loads the whole value so that each currency key can be looked up by name.
      JToken obj = JToken.Load(reader);

      // Keys are checked in the order diamonds, compasses, coins, hearts, and the first one
      // present wins: {"coins": 5, "diamonds": 2} yields Diamonds 2. The amount goes through
      // int.Parse on the token text, so 7 and "7" both give 7, while 1.5 throws.
      string type = DiamondsKey;
      if (obj[type] != null)
      {
        configResult.CurrencyType = CurrencyType.Diamonds;
        configResult.Amount = int.Parse(obj[type].ToString());
        return configResult;
      }

      type = CompassesKey;
      if (obj[type] != null)
      {
        configResult.CurrencyType = CurrencyType.Compasses;
        configResult.Amount = int.Parse(obj[type].ToString());
        return configResult;
      }

      type = CoinsKey;
      if (obj[type] != null)
      {
        configResult.CurrencyType = CurrencyType.Coins;
        configResult.Amount = int.Parse(obj[type].ToString());
        return configResult;
      }

      type = HeartsKey;
      if (obj[type] != null)
      {
        configResult.CurrencyType = CurrencyType.Tips;
        configResult.Amount = int.Parse(obj[type].ToString());
        return configResult;
      }
      
      // No known key yields None with amount 0, the same fields as CostConfig.Empty.
      configResult.CurrencyType = CurrencyType.None;
      configResult.Amount = 0;
      return configResult;
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotImplementedException(
        "Unnecessary because CanRead is false. The type will skip the converter.");
  }
}
