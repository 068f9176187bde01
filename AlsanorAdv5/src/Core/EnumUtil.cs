using System;
using System.Reflection;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Parses enum names: a declared member name (exact case) or the member's [EnumValueJson] value.
    /// Numbers and unknown names fail, so a caller's fallback value is used for them.
    /// </summary>
    public static class EnumUtil
    {
        public static bool TryParse<TEnum>(this string value, out TEnum result) where TEnum : struct
        {
            result = default(TEnum);
            if (string.IsNullOrEmpty(value) || !typeof(TEnum).IsEnum)
            {
                return false;
            }

            foreach (var field in typeof(TEnum).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var jsonValue = field.GetCustomAttribute<EnumValueJsonAttribute>();
                if (field.Name == value || (jsonValue != null && jsonValue.Value == value))
                {
                    result = (TEnum) field.GetValue(null);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The enum value of the name, or defaultValue when the name is not one of TEnum.
        /// </summary>
        public static TEnum Parse<TEnum>(this string value, TEnum defaultValue) where TEnum : struct
        {
            TEnum result;
            return value.TryParse(out result) ? result : defaultValue;
        }
    }
}
