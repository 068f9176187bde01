/*
 * Stores an IntRange in JSON as "min-max" text, writing int.MinValue and int.MaxValue as MIN and
 * MAX so open ends survive a round trip. Reading accepts a single such string, a JSON array of
 * them (returned as a List<IntRange>) or null. Parts that do not parse fall back to 0 instead of
 * throwing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Alsanor.Adv5.Core
{
    public class IntRangeConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null || !(value is IntRange))
            {
                writer.WriteNull();
                return;
            }

            IntRange range = (IntRange) value;
            // For example, IntRange(int.MinValue, 10) writes "MIN-10" and IntRange(5,
            // int.MaxValue) writes "5-MAX".
            string min = range.Min != int.MinValue ? range.Min.ToString() : "MIN";
            string max = range.Max != int.MaxValue ? range.Max.ToString() : "MAX";
            writer.WriteValue(min + "-" + max);
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.StartArray)
            {
                JArray array = JArray.Load(reader);
                List<IntRange> ranges = new List<IntRange>(array.Count);
                foreach (JToken token in array)
                {
                    ranges.Add(Convert(token.Value<string>()));
                }
                return ranges;
            }
            if (reader.TokenType == JsonToken.Null)
            {
                return objectType.IsValueType ? System.Activator.CreateInstance(objectType) : null;
            }
            return Convert(reader.Value.ToString());
        }

        private static IntRange Convert(string singleRange)
        {
            // Split always returns at least one part, so parts[0] exists. Parts after the second
            // are ignored, so "1-2-3" reads as 1 to 2.
            string[] parts = singleRange.Split('-');
            int min = 0;
            if (parts.Length > 0 && !int.TryParse(parts[0], out min))
            {
                // The MIN and MAX words match in any letter case through ToUpper; any other text
                // becomes 0.
                min = parts[0].ToUpper() == "MIN" ? int.MinValue : 0;
            }

            int max;
            if (parts.Length > 1)
            {
                if (!int.TryParse(parts[1], out max))
                {
                    max = parts[1].ToUpper() == "MAX" ? int.MaxValue : 0;
                }
            }
            else
            {
                // A single number means a one-value range, so "7" reads as 7 to 7.
                max = min;
            }

            return new IntRange(min, max);
        }

        public override bool CanConvert(System.Type objectType)
        {
            return objectType == typeof(IntRange);
        }
    }
}
