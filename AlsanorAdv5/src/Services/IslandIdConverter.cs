/*
 * Reads and writes IslandId as a JSON string. Reading title-cases the text and parses it with
 * Island_1 passed as the default, and writing emits island.GetName().
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
  public class IslandIdConverter : JsonConverter
  {
    public override bool CanWrite => true;

    public override bool CanConvert(Type objectType) => objectType == typeof(IslandId);

    public override object ReadJson
      (Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
    {
      // Loads the token and takes its string value before mapping it through GetReadValue.
      JToken token = JToken.Load(reader);
      var arrayString = token.Value<string>();
      return GetReadValue(arrayString);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(GetWriteValue((IslandId)value));

    /// <summary>
    /// Public and static, so the same string mapping is available without a serializer.
    /// </summary>
    public static string GetWriteValue(IslandId island) => island.GetName();

    public static IslandId GetReadValue(string islandId) => islandId.ToTitleCase().Parse(IslandId.Island_1);
  }
}
