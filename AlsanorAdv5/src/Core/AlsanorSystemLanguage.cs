/*
 * Lists the languages the game tells apart, each tagged through EnumValueJson with the string used
 * for it in JSON. The strings are lowercase member names, with camelCase for compound ones such as
 * serboCroatian. Members take implicit ordinals in declaration order, so inserting or moving one
 * renumbers every later member.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Core
{
#pragma warning disable SA1008
// DON'T CHANGE THIS FILE, BECAUSE THE VALUES HAVE TO BE CONSISTENT WITH THE
// SYSTEM VALUES! THEREFORE THE STYLE RULES WERE DEACTIVATED FOR THIS FILE!
    public enum AlsanorSystemLanguage
    {
        /// <summary>
        /// Afrikaans is 0; counting on line by line, Unknown at the end of the tagged block is 42.
        /// </summary>
        [EnumValueJson("afrikaans")] Afrikaans,
        [EnumValueJson("arabic")] Arabic,
        [EnumValueJson("basque")] Basque,
        [EnumValueJson("belarusian")] Belarusian,
        [EnumValueJson("bulgarian")] Bulgarian,
        [EnumValueJson("catalan")] Catalan,
        [EnumValueJson("chinese")] Chinese,
        [EnumValueJson("czech")] Czech,
        [EnumValueJson("danish")] Danish,
        [EnumValueJson("dutch")] Dutch,
        [EnumValueJson("english")] English,
        [EnumValueJson("estonian")] Estonian,
        [EnumValueJson("faroese")] Faroese,
        [EnumValueJson("finnish")] Finnish,
        [EnumValueJson("french")] French,
        [EnumValueJson("german")] German,
        [EnumValueJson("greek")] Greek,
        [EnumValueJson("hebrew")] Hebrew,
        [EnumValueJson("hungarian")] Hungarian,
        [EnumValueJson("icelandic")] Icelandic,
        [EnumValueJson("indonesian")] Indonesian,
        [EnumValueJson("italian")] Italian,
        [EnumValueJson("japanese")] Japanese,
        [EnumValueJson("korean")] Korean,
        [EnumValueJson("latvian")] Latvian,
        [EnumValueJson("lithuanian")] Lithuanian,
        [EnumValueJson("norwegian")] Norwegian,
        [EnumValueJson("polish")] Polish,
        [EnumValueJson("portuguese")] Portuguese,
        [EnumValueJson("romanian")] Romanian,
        [EnumValueJson("russian")] Russian,
        [EnumValueJson("serboCroatian")] SerboCroatian,
        [EnumValueJson("slovak")] Slovak,
        [EnumValueJson("slovenian")] Slovenian,
        [EnumValueJson("spanish")] Spanish,
        [EnumValueJson("swedish")] Swedish,
        [EnumValueJson("thai")] Thai,
        [EnumValueJson("turkish")] Turkish,
        [EnumValueJson("ukrainian")] Ukrainian,
        [EnumValueJson("vietnamese")] Vietnamese,
        /// <summary>
        /// The Chinese variants come after Vietnamese instead of beside Chinese, which leaves all
        /// earlier ordinals unchanged: ChineseSimplified is 40 and ChineseTraditional 41.
        /// </summary>
        [EnumValueJson("chineseSimplified")] ChineseSimplified,
        [EnumValueJson("chineseTraditional")] ChineseTraditional,
        [EnumValueJson("unknown")] Unknown,

        /// <summary>
        /// Mexican (43) and TextKeys (44) are the only members without an EnumValueJson string.
        /// </summary>
        Mexican,
        TextKeys
    }
}
