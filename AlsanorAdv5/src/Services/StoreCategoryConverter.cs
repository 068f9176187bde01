/*
 * Turns store category strings in JSON into StoreCategory values. It is read-only: CanWrite is
 * false, so the serializer writes StoreCategory without this converter.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Alsanor.Adv5.Services {
  public class StoreCategoryConverter : JsonConverter {
    public override bool CanWrite {
      get { return false; }
    }

    public override bool CanConvert(Type objectType) {
      return objectType == typeof(StoreCategory);
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
      JToken token = JToken.Load(reader);
      string value = token.Value<string>();
      // Matching is exact and case-sensitive, so "Coins", an empty string or any unknown text
      // yields StoreCategory.None.
      switch (value) {
        case "diamonds":
          return StoreCategory.Diamonds;
        case "coins":
          return StoreCategory.Coins;
        case "sales":
          return StoreCategory.Sales;
        case "starbox":
          return StoreCategory.Starbox;
        default:
          return StoreCategory.None;
      }
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
      // Not reached during serialization because CanWrite returns false.
      throw new NotImplementedException("Unnecessary because CanRead is false. The type will skip the converter.");
    }
  }
}
