/*
 * Defines which languages the app offers and converts the language enum to and from external codes
 * through the AlsanorSystemLanguageCode table. The active list depends on the app environment: in
 * CI, a TextKeys pseudo-language is added to the usual fourteen. Lookups by ISO or region code
 * fall back to English when nothing matches, while the To… conversions index the table directly.
 * The device language comes from a straight cast of Unity's system language.
 */
using System;
using System.Linq;
using Alsanor.Adv5.Services;
using JetBrains.Annotations;
using NLog;
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    public static class SupportedLanguages
    {
        /// <summary>
        /// The fourteen languages offered in every environment except CI.
        /// </summary>
        public static readonly AlsanorSystemLanguage[] AllLanguages = new AlsanorSystemLanguage[]
        {
            AlsanorSystemLanguage.English,
            AlsanorSystemLanguage.Danish,
            AlsanorSystemLanguage.Dutch,
            AlsanorSystemLanguage.French,
            AlsanorSystemLanguage.German,
            AlsanorSystemLanguage.Italian,
            AlsanorSystemLanguage.Norwegian,
            AlsanorSystemLanguage.Portuguese,
            AlsanorSystemLanguage.Spanish,
            AlsanorSystemLanguage.Mexican,
            AlsanorSystemLanguage.Swedish,
            AlsanorSystemLanguage.Polish,
            AlsanorSystemLanguage.Russian,
            AlsanorSystemLanguage.Turkish
        };

        /// <summary>
        /// The same list plus TextKeys, which is returned only when the environment is CI.
        /// </summary>
        private static readonly AlsanorSystemLanguage[] ciLanguages = new AlsanorSystemLanguage[]
        {
            AlsanorSystemLanguage.English,
            AlsanorSystemLanguage.Danish,
            AlsanorSystemLanguage.Dutch,
            AlsanorSystemLanguage.French,
            AlsanorSystemLanguage.German,
            AlsanorSystemLanguage.Italian,
            AlsanorSystemLanguage.Norwegian,
            AlsanorSystemLanguage.Portuguese,
            AlsanorSystemLanguage.Spanish,
            AlsanorSystemLanguage.Mexican,
            AlsanorSystemLanguage.Swedish,
            AlsanorSystemLanguage.Polish,
            AlsanorSystemLanguage.Russian,
            AlsanorSystemLanguage.Turkish,
            AlsanorSystemLanguage.TextKeys,
        };

        public const AlsanorSystemLanguage DefaultLanguage = AlsanorSystemLanguage.English;

        public static AlsanorSystemLanguage[] Languages
        {
            // The environment is checked on every read, and the shared array itself is returned,
            // so writing into it changes the list for every later caller.
            get { return AppEnvironment.GetCurrent() != AppEnvironment.CI ? AllLanguages : ciLanguages; }
        }

        public static bool IsSupported(AlsanorSystemLanguage language)
        {
            // This is a linear scan of the active list. TextKeys therefore counts as supported
            // only in CI; IsSupported(TextKeys) is false everywhere else.
            return Array.Exists(Languages, lang => lang == language);
        }
    }

    public static class AlsanorSystemLanguageExtensions
    {
        public static AlsanorSystemLanguage FromIsoCode(this string isoCode)
        {
            try
            {
                // First throws when no entry's Iso equals the input, which sends control to the
                // catch block below.
                var keyValuePair = AlsanorSystemLanguageCode.AllLanguageCodes.First(kv => kv.Value.Iso == isoCode);
                return keyValuePair.Key;
            }
            catch
            {
                // The catch handles any exception: it logs the unmatched code under the
                // LocalisationService logger and returns English, so an unknown code such as "xx"
                // yields English.
                var log = Log.Logger<LocalisationService>();
                log.Warn("missing iso code {0}", isoCode);
                return AlsanorSystemLanguage.English;
            }
        }

        [UsedImplicitly]
        public static AlsanorSystemLanguage FromFacebookRegionCode(string regionCode)
        {
            try
            {
                var keyValuePair = AlsanorSystemLanguageCode.AllLanguageCodes.First(kv => kv.Value.Region == regionCode);
                return keyValuePair.Key;
            }
            catch
            {
                return AlsanorSystemLanguage.English;
            }
        }

        public static string ToIsoCode(this AlsanorSystemLanguage language)
        {
            // Nothing falls back here, unlike the From… methods, so the table must hold an entry
            // for every language passed to these converters.
            return AlsanorSystemLanguageCode.AllLanguageCodes[language].Iso;
        }

        public static string ToRegionCode(this AlsanorSystemLanguage language)
        {
            return AlsanorSystemLanguageCode.AllLanguageCodes[language].Region;
        }

        public static string ToCrowdInCode(this AlsanorSystemLanguage language)
        {
            return AlsanorSystemLanguageCode.AllLanguageCodes[language].Crowdin;
        }

        public static string ToXCodeKey(this AlsanorSystemLanguage language)
        {
            return AlsanorSystemLanguageCode.AllLanguageCodes[language].XCode;
        }

        public static string ToHelpshiftCode(this AlsanorSystemLanguage language)
        {
            return AlsanorSystemLanguageCode.AllLanguageCodes[language].Helpshift;
        }

        public static string ToPushyCode(this AlsanorSystemLanguage language)
        {
            return AlsanorSystemLanguageCode.AllLanguageCodes[language].Pushy;
        }

        public static AlsanorSystemLanguage ApplicationLanguage()
        {
            return DetermineApplicationLanguage();
        }

        public static string ToTextkey(this AlsanorSystemLanguage language)
        {
            // For example, German gives "lang.german". ToLower uses the current culture.
            return $"lang.{language.ToString().ToLower()}";
        }

        public static Coroutines.OptionalResult<System.Globalization.CultureInfo> ToCultureInfo(this AlsanorSystemLanguage language)
        {
            // Returns the entry's OptionalResult as stored in the table, so whether a CultureInfo
            // is present depends on that entry.
            return AlsanorSystemLanguageCode.AllLanguageCodes[language].CultureInfo;
        }

        private static AlsanorSystemLanguage DetermineApplicationLanguage()
        {
            // The cast keeps Unity's numeric value, so the enum's values must line up with
            // SystemLanguage. The result is not checked with IsSupported.
            return (AlsanorSystemLanguage)Application.systemLanguage;
        }
    }
}
