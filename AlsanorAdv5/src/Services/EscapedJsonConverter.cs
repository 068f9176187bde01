/*
 * Reads a JSON value that is itself a string of JSON by parsing that string again into the
 * requested type. Writing produces no output.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services {
  public class EscapedJsonConverter : JsonConverter {
    public override bool CanConvert(Type objectType) {
      return true;
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
      return serializer.Deserialize(new StringReader((string) reader.Value), objectType);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
    }
  }
}
