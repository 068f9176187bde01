/*
 * Read-only JSON converter that turns a shop category string into the ShopCategory enum. Writing
 * is switched off, so serialization does not route through WriteJson.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Alsanor.Adv5.Services
{
	public class ShopCategoryConverter : JsonConverter
	{
		public override bool CanWrite { get { return false; } }

		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(ShopCategory);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			JToken token = JToken.Load(reader);

			// Matching is exact and case-sensitive, so "Instant" or any unknown string maps to
			// ShopCategory.None instead of throwing.
			switch (token.Value<string>())
			{
				case "instant":
					return ShopCategory.Instant;
				case "decoration":
					return ShopCategory.Decoration;
				case "building":
					return ShopCategory.Building;
				case "seasonal":
					return ShopCategory.Seasonal;
				default:
					return ShopCategory.None;
			}
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotImplementedException("Unnecessary because CanRead is false. The type will skip the converter.");
		}
	}
}
