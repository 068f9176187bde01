using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Reads and writes a list of saved states as a JSON array, item by item: an item that can
    /// not be read (from an older or damaged save) is left out instead of failing the whole
    /// state, and null items are neither read nor written. A missing or null list reads as an
    /// empty list.
    /// </summary>
    public class SerialisableListConverter<T> : JsonConverter
    {
        private readonly NLog.Log Log = NLog.Log.Logger<SerialisableListConverter<T>>();

        public override bool CanConvert(Type objectType)
        {
            return typeof(IEnumerable<T>).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var list = new List<T>();
            if (reader.TokenType == JsonToken.Null)
            {
                return list;
            }

            var token = JToken.Load(reader);
            var items = token as JArray;
            if (items == null)
            {
                Log.Warn("expected a list of {0}, found {1}; read as empty", typeof(T).Name, token.Type);
                return list;
            }

            foreach (var item in items)
            {
                if (item.Type == JTokenType.Null)
                {
                    continue;
                }

                try
                {
                    var value = item.ToObject<T>(serializer);
                    if (value != null)
                    {
                        list.Add(value);
                    }
                }
                catch (JsonException exception)
                {
                    Log.Warn("left out an unreadable {0}: {1}", typeof(T).Name, exception.Message);
                }
            }

            return list;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartArray();
            foreach (var item in (IEnumerable<T>) value ?? new T[0])
            {
                if (item != null)
                {
                    serializer.Serialize(writer, item);
                }
            }

            writer.WriteEndArray();
        }
    }
}
