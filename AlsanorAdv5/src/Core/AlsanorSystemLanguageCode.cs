/*
 * Maps each language the game offers to the codes other systems use for it, in one static table
 * built on first use of the class. Each entry takes seven strings in a fixed order, with the
 * culture name last. The constructor turns that culture name into a CultureInfo straight away, so
 * every entry looks up its culture once, during static initialisation. Callers then read the codes
 * through the properties.
 */
using System.Collections.Generic;
using System.Globalization;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// The codes each outside system knows a language by: ISO 639-1 for the game's own texts,
    /// the Facebook region, Crowdin, Xcode, Helpshift and Pushy. Only the languages the game
    /// offers (SupportedLanguages) have an entry.
    /// </summary>
    public class AlsanorSystemLanguageCode
    {
        /// <summary>
        /// A duplicate key here would throw during static initialisation and make the class
        /// unusable. A language missing from the table throws KeyNotFoundException on the indexer,
        /// so use TryGetValue where that can happen.
        /// </summary>
        public static readonly Dictionary<AlsanorSystemLanguage, AlsanorSystemLanguageCode> AllLanguageCodes =
            new Dictionary<AlsanorSystemLanguage, AlsanorSystemLanguageCode>
            {
                { AlsanorSystemLanguage.English, new AlsanorSystemLanguageCode("en", "en_US", "en", "en", "en", "en", "en-US") },
                { AlsanorSystemLanguage.Danish, new AlsanorSystemLanguageCode("da", "da_DK", "da", "da", "da", "da", "da-DK") },
                { AlsanorSystemLanguage.Dutch, new AlsanorSystemLanguageCode("nl", "nl_NL", "nl", "nl", "nl", "nl", "nl-NL") },
                { AlsanorSystemLanguage.French, new AlsanorSystemLanguageCode("fr", "fr_FR", "fr", "fr", "fr", "fr", "fr-FR") },
                { AlsanorSystemLanguage.German, new AlsanorSystemLanguageCode("de", "de_DE", "de", "de", "de", "de", "de-DE") },
                { AlsanorSystemLanguage.Italian, new AlsanorSystemLanguageCode("it", "it_IT", "it", "it", "it", "it", "it-IT") },
                { AlsanorSystemLanguage.Norwegian, new AlsanorSystemLanguageCode("nb", "nb_NO", "nb", "nb", "nb", "nb", "nb-NO") },
                { AlsanorSystemLanguage.Portuguese, new AlsanorSystemLanguageCode("pt", "pt_BR", "pt-BR", "pt-BR", "pt", "pt", "pt-BR") },
                { AlsanorSystemLanguage.Spanish, new AlsanorSystemLanguageCode("es", "es_ES", "es-ES", "es", "es", "es", "es-ES") },
                { AlsanorSystemLanguage.Mexican, new AlsanorSystemLanguageCode("es-MX", "es_LA", "es-MX", "es-MX", "es", "es-MX", "es-MX") },
                { AlsanorSystemLanguage.Swedish, new AlsanorSystemLanguageCode("sv", "sv_SE", "sv-SE", "sv", "sv", "sv", "sv-SE") },
                { AlsanorSystemLanguage.Polish, new AlsanorSystemLanguageCode("pl", "pl_PL", "pl", "pl", "pl", "pl", "pl-PL") },
                { AlsanorSystemLanguage.Russian, new AlsanorSystemLanguageCode("ru", "ru_RU", "ru", "ru", "ru", "ru", "ru-RU") },
                { AlsanorSystemLanguage.Turkish, new AlsanorSystemLanguageCode("tr", "tr_TR", "tr", "tr", "tr", "tr", "tr-TR") },
                // Shows the text keys themselves; no outside system knows it, so it has no culture.
                { AlsanorSystemLanguage.TextKeys, new AlsanorSystemLanguageCode("keys", "", "", "", "en", "en", null) },
            };

        /// <summary>
        /// Not always two letters: the Mexican entry holds es-MX and the text-key entry holds keys.
        /// </summary>
        public string Iso { get; private set; }
        /// <summary>
        /// Written with an underscore (pt_BR), unlike the hyphenated culture names; the text-key
        /// entry leaves it empty.
        /// </summary>
        public string Region { get; private set; }
        public string Crowdin { get; private set; }
        public string XCode { get; private set; }
        public string Helpshift { get; private set; }
        public string Pushy { get; private set; }

        /// <summary>
        /// None where the language has no culture for number and date formats.
        /// </summary>
        public OptionalResult<CultureInfo> CultureInfo { get; private set; }

        /// <summary>
        /// Every argument is a string, so two swapped arguments still compile; keep the order of
        /// the properties, with the culture name last.
        /// </summary>
        public AlsanorSystemLanguageCode(string iso, string region, string crowdin, string xCode, string helpshift, string pushy, string cultureName)
        {
            Iso = iso;
            Region = region;
            Crowdin = crowdin;
            XCode = xCode;
            Helpshift = helpshift;
            Pushy = pushy;
            // Resolved once per entry, so later reads of CultureInfo reuse this result.
            CultureInfo = FindCulture(cultureName);
        }

        /// <summary>
        /// A runtime without culture data gives None instead of failing.
        /// </summary>
        private static OptionalResult<CultureInfo> FindCulture(string cultureName)
        {
            // Checked before the try because GetCultureInfo throws ArgumentNullException for null,
            // which the catch below does not handle.
            if (cultureName == null)
            {
                return OptionalResult<CultureInfo>.None;
            }

            try
            {
                // GetCultureInfo returns a cached, read-only culture, so a caller cannot change
                // the stored formats.
                return OptionalResult<CultureInfo>.Some(System.Globalization.CultureInfo.GetCultureInfo(cultureName));
            }
            catch (CultureNotFoundException)
            {
                // Only a name the runtime does not know is caught here, so it gives None instead
                // of breaking the whole static table.
                return OptionalResult<CultureInfo>.None;
            }
        }
    }
}
