/*
 * Pairs TextMesh Pro sprite names with tint colours, exposed as shared static instances, and turns
 * them into rich-text strings. ToFormattedString builds an inline sprite tag from the name, and
 * ToColourisedString tints text with the colour. Both give plain output for the Empty instance.
 */
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    // See Assets/TextMesh Pro/Resources/TMP Settings.asset for reference
    public class TextMeshProConstants
    {
        /// <summary>
        /// The extensions below recognise Empty by reference, so another instance built with an
        /// empty name is not treated as Empty.
        /// </summary>
        public static TextMeshProConstants Empty = new TextMeshProConstants(string.Empty);
        /// <summary>
        /// Colour channels are 0–255 values divided by 255 to reach Unity's 0–1 range, so 171/255
        /// is about 0.671. Leading zeros such as 032f are plain decimal in C#, so 032f is 32.
        /// </summary>
        public static TextMeshProConstants Diamonds = new TextMeshProConstants("fnt_ic_diamond", new Color(171f/255f, 25f/255f, 187f/255f));
        public static TextMeshProConstants Flowers = new TextMeshProConstants("fnt_ic_flower", new Color(216f / 255f, 032f / 255f, 079f / 255f));
        public static TextMeshProConstants FlowersContext = new TextMeshProConstants("fnt_ic_context_flower");
        public static TextMeshProConstants LevelContext = new TextMeshProConstants("fnt_ic_context_lvl");
        public static TextMeshProConstants Coins = new TextMeshProConstants("fnt_ic_coin", new Color(204f / 255f, 162f / 255f, 046f / 255f));
        public static TextMeshProConstants Stars = new TextMeshProConstants("fnt_ic_star", new Color(204f / 255f, 162f / 255f, 046f / 255f));
        public static TextMeshProConstants Compass = new TextMeshProConstants("fnt_ic_compass", new Color(031f/255f, 100f/255f, 202f/255f));
        public static TextMeshProConstants Energy = new TextMeshProConstants("fnt_ic_energy", new Color(204f / 255f, 162f / 255f, 046f / 255f));
        public static TextMeshProConstants Time = new TextMeshProConstants("fnt_ic_clock");
        public static TextMeshProConstants Size = new TextMeshProConstants("fnt_ic_grid");
        public static TextMeshProConstants StarBox = new TextMeshProConstants("fnt_ic_starbox", new Color(104f / 255f, 240f / 255f, 240f / 255f));
        public static TextMeshProConstants MasteryBox = new TextMeshProConstants("fnt_ic_masterybox", new Color(216f / 255f, 032f / 255f, 079f / 255f));
        public static TextMeshProConstants Checkmark = new TextMeshProConstants("fnt_ic_checkmark");
        public static TextMeshProConstants StarBoost = new TextMeshProConstants("fnt_ic_starboost", new Color(216f / 255f, 032f / 255f, 079f / 255f));
        public static TextMeshProConstants Facebook = new TextMeshProConstants("fnt_ic_fb");
        public static TextMeshProConstants TurnKey = new TextMeshProConstants("fnt_ic_tle");
        public static TextMeshProConstants Heart = new TextMeshProConstants("fnt_ic_heart");
        public static TextMeshProConstants Tip = new TextMeshProConstants("fnt_ic_tip");
        
        public static TextMeshProConstants AviaryBirdContext = new TextMeshProConstants("fnt_ic_context_aviary");
        public static TextMeshProConstants AviaryBirdUpgrade = new TextMeshProConstants("fnt_ic_aviary_upgrade");
        /// <summary>
        /// AviaryBirdName has an empty sprite name but is its own instance, not Empty.
        /// ToFormattedString therefore still emits a sprite tag for it, while ToColourisedString
        /// uses its colour.
        /// </summary>
        public static TextMeshProConstants AviaryBirdName = new TextMeshProConstants(string.Empty, new Color(204f / 255f, 162f / 255f, 046f / 255f));

        /// <summary>
        /// These fields are internal, so any code in this assembly can read them; here they are set
        /// only in the constructor.
        /// </summary>
        internal string name;
        internal Color color;

        /// <summary>
        /// Constants built without a tint colour default to white.
        /// </summary>
        public TextMeshProConstants(string name) : this(name, Color.white)
        {
        }

        public TextMeshProConstants(string name, Color color)
        {
            this.name = name;
            this.color = color;
        }
    }

    public static class TextMeshProConstantsExtension
    {
        public static string ToFormattedString(this TextMeshProConstants constant, string additionalFormat = "")
        {
            // Coins with no extra format gives <sprite name="fnt_ic_coin" >, and any
            // additionalFormat lands inside the tag after the name.
            return constant == TextMeshProConstants.Empty ? string.Empty : string.Format("<sprite name=\"{0}\" {1}>", constant.name, additionalFormat);
        }

        public static string ToColourisedString(this TextMeshProConstants constant, object text)
        {
            // For Empty the text is returned as its ToString(), so a null text throws on that
            // path.
            return constant == TextMeshProConstants.Empty ? text.ToString() : constant.color.ToColourisedString(text);
        }
    }
}
