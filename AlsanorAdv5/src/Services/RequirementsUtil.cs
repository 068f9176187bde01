namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Parses comparator strings such as "&gt;2", "&lt;2" or "2".
    /// </summary>
    public class RequirementsUtil
    {
        /// <summary>
        /// A lone "&gt;" is not treated as greater-than, because a value must follow the operator.
        /// </summary>
        public static bool IsRequirementOperatorGreaterThan(string input)
        {
            return input.Length > 1 && input[0] == '>';
        }

        /// <summary>
        /// Reads the text after a '&gt;' or '&lt;', or the whole text where it has no operator:
        /// "&lt;2", "&gt;2" and "2" all give 2, and unparsable text gives 0.
        /// </summary>
        public static int GetRequirementValueAsInt(string input)
        {
            var splitStrings = input.Split('>', '<');
            var value = 0;
            int.TryParse(splitStrings[splitStrings.Length - 1], out value);
            return value;
        }

        /// <summary>
        /// Float version with the same rules: "2.5" and "&gt;2.5" give 2.5. Parsing uses
        /// the invariant culture.
        /// </summary>
        public static float GetRequirementValueAsFloat(string input)
        {
            var splitStrings = input.Split('>', '<');
            var value = 0f;
            float.TryParse(splitStrings[splitStrings.Length - 1], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out value);
            return value;
        }
    }
}
