using System.Globalization;

namespace Alsanor.Adv5.Core
{
    public static class StringExtension
    {
        /// <summary>
        /// A fixed English culture, so title casing does not depend on the device's current
        /// culture.
        /// </summary>
        private static readonly TextInfo enTextInfo = new CultureInfo("en").TextInfo;
        
        /// <summary>
        /// Requires a non-empty string. Only the first character changes, using the current
        /// culture.
        /// </summary>
        public static string ToUpperFirst(this string str)
        {
            return char.ToUpper(str[0]) + str.Substring(1);
        }

        public static string ToTitleCase(this string str)
        {
            // TextInfo.ToTitleCase leaves words already in capitals unchanged, so hello WORLD
            // becomes Hello WORLD.
            return enTextInfo.ToTitleCase(str);
        }

        public static bool IsNullOrEmpty(this string str)
        {
            return string.IsNullOrEmpty(str);
        }

        public static string ToAssetBaseName(this string bundleName)
        {
            var position = bundleName.IndexOf('.');
            // Cuts at the first dot, so cards.hero.bundle becomes cards; a name without a dot is
            // returned unchanged.
            return position < 0 ? bundleName : bundleName.Substring(0, position);
        }

        public static bool IsEqualIgnoringCase(this string thisStr, string otherStr) {
            return string.Equals(thisStr, otherStr, System.StringComparison.InvariantCultureIgnoreCase);
        }

        public static string ToBold(this string str)
        {
            return string.Format("<b>{0}</b>", str);
        }
    }
}
