/*
 * Names the resource kinds, each tagged through EnumValueJson with its JSON string. The strings
 * follow no single rule: Coin and Diamond map to plurals, compound names run together in lowercase
 * such as "masterybox", and the last three join words with underscores. A string therefore can't
 * be derived from the member name.
 */
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Core
{
#pragma warning disable SA1008 // Opening parenthesis must be spaced correctly
#pragma warning disable SA1027 // Use tabs correctly
    // ReSharper disable once UseNameofExpression
    // ReSharper disable once StringLiteralTypo
    // ReSharper disable InconsistentNaming
    // ReSharper disable IdentifierTypo
    // ReSharper disable ArrangeTypeMemberModifiers
    // ReSharper disable UseNameofExpression
    // ReSharper disable StringLiteralTypo
    public enum ResourceType
    {
        /// <summary>
        /// Coin is 0, the value of an unset ResourceType.
        /// </summary>
        [EnumValueJson(value: "coins")]
        Coin,

        [EnumValueJson(value: "diamonds")]
        Diamond,

        [EnumValueJson(value: "energy")]
        Energy,

        [EnumValueJson(value: "stars")]
        Stars,

        [EnumValueJson(value: "flower")]
        Flower,

        [EnumValueJson(value: "heart")]
        Heart,

        [EnumValueJson(value: "masterybox")]
        Masterybox,

        [EnumValueJson(value: "compass")]
        Compass,

        [EnumValueJson(value: "seasonal")]
        Seasonal,

        [EnumValueJson(value: "starbox")]
        Starbox,

        [EnumValueJson(value: "starboost")]
        Starboost,

        [EnumValueJson(value: "drink")]
        Drink,

        [EnumValueJson(value: "drinkupgrade")]
        Drinkupgrade,

        [EnumValueJson(value: "avatar")]
        Avatar,

        /// <summary>
        /// From SceneDiscount on, the strings use underscores: "scene_discount", "challenge_pip"
        /// and "event_token".
        /// </summary>
        [EnumValueJson(value: "scene_discount")]
        SceneDiscount,

        [EnumValueJson(value: "challenge_pip")]
        ChallengePip,

        [EnumValueJson(value: "event_token")]
        EventToken
    }
}
