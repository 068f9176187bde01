/*
 * Reads and writes DateTime values in JSON as Unix timestamps through the ToUnixTimestamp and
 * FromUnixTimestamp extensions. CanConvert matches only DateTime itself.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class UnixDateTimeConverter : DateTimeConverterBase
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            DateTime date = (DateTime) value;
            // DateTime.MinValue writes null.
            if (date > DateTime.MinValue)
            {
                writer.WriteValue(date.ToUnixTimestamp());
            }
            else
            {
                writer.WriteNull();
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.Value == null)
            {
                // A null token, as WriteJson writes DateTime.MinValue, reads back as DateTime.MinValue.
                return DateTime.MinValue;
            }
            // Json.NET reports integer tokens as a boxed long, so this unboxing works for them. A
            // floating-point or string token throws InvalidCastException here.
            long value = (long) reader.Value;
            return value.FromUnixTimestamp();
        }
    }
}
