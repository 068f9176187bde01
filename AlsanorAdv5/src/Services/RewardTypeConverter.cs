/*
 * Reads RewardType from a JSON string, title-cased and parsed with Invalid as the default. Writes
 * it back as the lowercase member name, so Energyrefill is written as "energyrefill".
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
  public class RewardTypeConverter : JsonConverter
  {
    public override bool CanWrite => true;

    public override bool CanConvert(Type objectType) => objectType == typeof(RewardType);

    public override object ReadJson
      (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      JToken token = JToken.Load(reader);
      var arrayString = token.Value<string>();
      return arrayString.ToTitleCase().Parse(RewardType.Invalid);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(((RewardType)value).ToString().ToLower());
  }
}
