using System;
using System.Globalization;
using Newtonsoft.Json;
using Alsanor.Services;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// EnumConverter converts a CSharp enum to a string for Newtonsoft.JSon
    /// and back from a string to the enum.
    /// 
    /// Usage:
    /// 
    /// 1) Declare an instance of an EnumConvert<YourEnumType>
    /// 
    /// JsonConvert.SerializeObject(o, new EnumConverter<YourEnumType1>());
    /// 
    /// Or 
    /// 
    /// new EnumConverter<YourEnumType1, YourEnumType2, YourEnumType3>
    /// 
    /// public class YourEnumConverter : EnumConverter<YourEnumType1, YourEnumType2, YourEnumType3> {}
    /// JsonConvert.SerializeObject(o, new YourEnumConverter());
    /// 
    /// 
    /// 2) Specify a "default" Value which should be loaded in case of incorrect mapping
    /// [JsonConverter(typeof(EnumConverter<YourEnumType>))]
    /// [DefaultValue(DefaultEnumValue)]
    /// enum YourDefaultedEnumType: { DefaultEnumValue, SomeOtherValue }
    /// [JsonConverter(typeof(EnumConverter1))]
    /// </summary>
    /// <typeparam name="TEnum"></typeparam>
    public class EnumConverter<TEnum> : JsonConverter where TEnum : struct, IConvertible
    {
        /// <summary>
        /// CanConvert accepts only TEnum, the type that reading and writing cast to. Register it only
        /// where TEnum is the enum in use.
        /// </summary>
        public override bool CanWrite { get { return true; } }
        public override bool CanConvert(Type objectType) { return objectType == typeof(TEnum); }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Reads enums by name. A null token value throws.
            string enumAsString = reader.Value.ToString();

            // Try to convert directly
            TEnum readEnum;
            if (EnumUtil.TryParse(enumAsString, out readEnum))
            {
                return readEnum;
            }

            // Try to convert to TitleCase
            if (EnumUtil.TryParse(enumAsString.ToTitleCase(), out readEnum))
            {
                return readEnum;
            }

            // Unknown names fall back to the zero value of TEnum, not to any DefaultValue
            // attribute.
            return default(TEnum);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }
            // A boxed enum of any other type fails this unbox cast.
            TEnum inValue = (TEnum)value;
            writer.WriteValue(inValue.ToString(CultureInfo.InvariantCulture));
        }
    }
}
