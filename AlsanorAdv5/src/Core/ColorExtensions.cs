using System.Globalization;
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    public static class ColorExtensions
    {
        /// <summary>
        /// Reads "#RRGGBB" or "#RRGGBBAA" (the '#' may be left out); anything else gives white, so a
        /// missing colour in a config shows plain rather than failing.
        /// </summary>
        public static Color ToColor(this string hex)
        {
            if (string.IsNullOrEmpty(hex))
            {
                return Color.white;
            }

            string digits = hex.StartsWith("#") ? hex.Substring(1) : hex;
            uint value;
            if ((digits.Length != 6 && digits.Length != 8) ||
                !uint.TryParse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
            {
                return Color.white;
            }

            if (digits.Length == 6)
            {
                value = (value << 8) | 0xFF;
            }

            return new Color(
                ((value >> 24) & 0xFF) / 255f,
                ((value >> 16) & 0xFF) / 255f,
                ((value >> 8) & 0xFF) / 255f,
                (value & 0xFF) / 255f);
        }

        /// <summary>
        /// "RRGGBBAA", as TextMesh Pro's colour tags take it.
        /// </summary>
        public static string ToHex(this Color color)
        {
            return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", ToByte(color.r), ToByte(color.g), ToByte(color.b), ToByte(color.a));
        }

        /// <summary>
        /// The text in a TextMesh Pro colour tag of this colour.
        /// </summary>
        public static string ToColourisedString(this Color color, object text)
        {
            return string.Format("<color=#{0}>{1}</color>", color.ToHex(), text);
        }

        public static Color GetColorWithAlpha(this Color color, float alpha)
        {
            return new Color(color.r, color.g, color.b, alpha);
        }

        private static int ToByte(float channel)
        {
            return (int)System.Math.Round(Mathf.Clamp01(channel) * 255f);
        }
    }
}
