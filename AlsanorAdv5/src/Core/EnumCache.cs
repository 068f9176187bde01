using System.Collections.Generic;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Parses enum names as EnumUtil does, remembering each name's result, so values read often
    /// (config fields parsed on every read) are parsed once.
    /// </summary>
    public static class EnumCache<TEnum> where TEnum : struct
    {
        private static readonly Dictionary<string, TEnum> parsed = new Dictionary<string, TEnum>();

        /// <summary>
        /// The enum value of the name, or fallback when the name is not one of TEnum.
        /// </summary>
        public static TEnum TryParse(string value, TEnum fallback)
        {
            if (value == null)
            {
                return fallback;
            }
            lock (parsed)
            {
                TEnum result;
                if (!parsed.TryGetValue(value, out result))
                {
                    if (!value.TryParse(out result))
                    {
                        return fallback;
                    }
                    parsed[value] = result;
                }
                return result;
            }
        }
    }
}
