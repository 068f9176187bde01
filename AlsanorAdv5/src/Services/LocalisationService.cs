using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Alsanor.Adv5.Core;
using Alsanor.Foundation.Json;
using Newtonsoft.Json.Linq;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The texts of the game in the player's language. The game locales (bundled, peer names) are
    /// added at start; the scene, dialogue and chapter overview locales come with their downloads.
    /// A text's parameters are written "[[name]]" and filled from the name/value pairs given to
    /// GetText. A key that no locale holds gives the key itself, with a warning.
    /// </summary>
    public class LocalisationService
    {
        private const string ParameterFormat = "[[{0}]]";

        private readonly NLog.Log Log = NLog.Log.Logger<LocalisationService>();

        private readonly LocaleCollection gameLocales = new LocaleCollection();
        private LocaleCollection sceneLocales = new LocaleCollection();
        private LocaleCollection dialoguesLocales = new LocaleCollection();
        private readonly Dictionary<string, LocaleCollection> chapterOverviewLocales = new Dictionary<string, LocaleCollection>();

        [Inject] public SettingsStateService SettingsStateService { private get; set; }

        public LocalisationService()
        {
            CurrentLanguage = SupportedLanguages.DefaultLanguage;
        }

        public AlsanorSystemLanguage CurrentLanguage { get; private set; }

        /// <summary>
        /// The locale folder of the current language in the locale bundles ("en" for English).
        /// The text keys language reads the English files.
        /// </summary>
        public string CurrentBundleLocale
        {
            get
            {
                var language = CurrentLanguage == AlsanorSystemLanguage.TextKeys ? SupportedLanguages.DefaultLanguage : CurrentLanguage;
                return language.ToIsoCode();
            }
        }

        /// <summary>
        /// Picks the language: the one the player chose in the settings, else the device's, and
        /// the default where that one is not offered.
        /// </summary>
        public void InitLanguage()
        {
            var chosen = SettingsStateService != null
                ? SettingsStateService.GetUserLanguageIsoCode()
                : Coroutines.OptionalResult<string>.None;
            var language = chosen.HasValue
                ? chosen.Value.FromIsoCode()
                : AlsanorSystemLanguageExtensions.ApplicationLanguage();

            if (!SupportedLanguages.IsSupported(language))
            {
                language = SupportedLanguages.DefaultLanguage;
            }

            CurrentLanguage = language;
            gameLocales.SetLanguage(language);
            sceneLocales.SetLanguage(language);
            dialoguesLocales.SetLanguage(language);
            foreach (var locales in chapterOverviewLocales.Values)
            {
                locales.SetLanguage(language);
            }

            Log.Info("language {0} ({1})", language, CurrentBundleLocale);
        }

        /// <summary>
        /// The language of an ISO code (a club's language, for example); no code gives the current
        /// language.
        /// </summary>
        public AlsanorSystemLanguage DetermineLanguage(string isoCode)
        {
            if (string.IsNullOrEmpty(isoCode))
            {
                return CurrentLanguage;
            }

            var language = isoCode.FromIsoCode();
            return SupportedLanguages.IsSupported(language) ? language : SupportedLanguages.DefaultLanguage;
        }

        public void AddGameLocales(JSONNode json)
        {
            gameLocales.Add(ReadLocales(json));
        }

        public void ReplaceSceneLocales(JSONNode json)
        {
            sceneLocales = new LocaleCollection(ReadLocales(json), CurrentLanguage);
        }

        public void ReplaceDialoguesLocales(JSONNode json)
        {
            dialoguesLocales = new LocaleCollection(ReadLocales(json), CurrentLanguage);
        }

        public void AddChapterOverviewLocales(string chapterId, JSONNode json)
        {
            chapterOverviewLocales[chapterId] = new LocaleCollection(ReadLocales(json), CurrentLanguage);
        }

        public bool HasText(string key)
        {
            return Find(key) != null;
        }

        /// <summary>
        /// The text of the key with its parameters filled: args are pairs of a parameter name and
        /// its value.
        /// </summary>
        public string GetText(string key, params object[] args)
        {
            var text = Find(key);
            if (text == null)
            {
                Log.Warn("missing text for key {0}", key);
                return key;
            }

            return FillParameters(text, args);
        }

        /// <summary>
        /// For texts shown outside the game (notifications): the text with its emoji, without the
        /// game's rich text tags (sprites, colours), which only the game's labels can show.
        /// </summary>
        public string GetTextWithEmoji(string key, params object[] args)
        {
            return Regex.Replace(GetText(key, args), "<[^>]*>", string.Empty).Trim();
        }

        public string ToUpper(string text)
        {
            return text == null ? null : text.ToUpper(Culture());
        }

        /// <summary>
        /// The two largest units of the span with the short unit names, e.g. "01d 04h".
        /// </summary>
        public string GetShortLocalizedTimeSpan(TimeSpan timeSpan)
        {
            if (timeSpan < TimeSpan.Zero)
            {
                timeSpan = TimeSpan.Zero;
            }

            return timeSpan.ToLocalizedFormattedString(
                GetText("time.short.days"),
                GetText("time.short.hours"),
                GetText("time.short.minutes"),
                GetText("time.short.seconds"));
        }

        public string GetLocalisedWeekday(DateTime date)
        {
            return Culture().DateTimeFormat.GetDayName(date.DayOfWeek);
        }

        /// <summary>
        /// The day with the abbreviated month, e.g. "14 Dec 2026".
        /// </summary>
        public string GetLocalisedDateWithAbbrev(DateTime date)
        {
            var format = Culture().DateTimeFormat;
            return string.Format("{0} {1} {2}", date.Day, format.GetAbbreviatedMonthName(date.Month), date.Year);
        }

        public string GetIsoItemName(string isoItemId)
        {
            return GetText(string.Format("iso.{0}.name", isoItemId));
        }

        public string GetBirdName(int birdId)
        {
            return GetText(string.Format("aviary.bird.{0}.name", birdId));
        }

        public string GetDrinkName(string drinkId)
        {
            return GetText(string.Format("cafe.drink.{0}.name", drinkId));
        }

        public string GetMaterialName(string materialId)
        {
            return GetText(string.Format("material.{0}.name", materialId));
        }

        public string GetCurrencyName(CurrencyType currencyType)
        {
            return GetText(string.Format("currency.{0}.name", currencyType.ToString().ToLowerInvariant()));
        }

        public string GetRewardName(RewardType rewardType)
        {
            return GetText(string.Format("reward.{0}", rewardType.ToString().ToLowerInvariant()));
        }

        /// <summary>
        /// The character's name in the given form (1 the usual one).
        /// </summary>
        public string GetCharacterName(string characterId, int form)
        {
            return GetText(string.Format("character.{0}.name.{1}", characterId, form));
        }

        public string GetPeerGroupName(int index)
        {
            return GetText(string.Format("peer_names.{0}", index));
        }

        public string GetChapterName(int chapter)
        {
            return GetText(ChapterNameKey(chapter));
        }

        public bool ContainsChapterName(int chapter)
        {
            return HasText(ChapterNameKey(chapter));
        }

        public string GetSceneName(string sceneId)
        {
            return GetText(string.Format("scene.{0}.name", sceneId));
        }

        /// <summary>
        /// The name of a hidden object item of the scene that is played, from the scene's locales.
        /// </summary>
        public string GetHOItemName(string itemName)
        {
            return GetText(string.Format("item.{0}", itemName));
        }

        /// <summary>
        /// The chapter's title from its downloaded overview locales.
        /// </summary>
        public string GetChapterOverviewTitle(string chapterId)
        {
            var key = string.Format("chapter.{0}.overview.title", chapterId);
            LocaleCollection locales;
            if (chapterOverviewLocales.TryGetValue(chapterId, out locales) && locales.SafeContains(key))
            {
                return locales[key];
            }

            return GetText(key);
        }

        private static string ChapterNameKey(int chapter)
        {
            return string.Format("chapter.{0:000}.name", chapter);
        }

        /// <summary>
        /// Game locales first, then the scene's, the dialogues' and the chapter overviews'.
        /// </summary>
        private string Find(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }

            foreach (var locales in AllLocales())
            {
                if (locales.SafeContains(key))
                {
                    return locales[key];
                }
            }

            return null;
        }

        private IEnumerable<LocaleCollection> AllLocales()
        {
            yield return gameLocales;
            yield return sceneLocales;
            yield return dialoguesLocales;
            foreach (var locales in chapterOverviewLocales.Values)
            {
                yield return locales;
            }
        }

        private string FillParameters(string text, object[] args)
        {
            if (args == null || args.Length == 0)
            {
                return text;
            }

            if (args.Length % 2 != 0)
            {
                Log.Warn("odd number of text parameters for \"{0}\", the last one is left out", text);
            }

            var culture = Culture();
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                var name = Convert.ToString(args[i], CultureInfo.InvariantCulture);
                var value = Convert.ToString(args[i + 1], culture) ?? string.Empty;
                text = text.Replace(string.Format(ParameterFormat, name), value);
            }

            return text;
        }

        private CultureInfo Culture()
        {
            var language = CurrentLanguage == AlsanorSystemLanguage.TextKeys ? SupportedLanguages.DefaultLanguage : CurrentLanguage;
            var culture = language.ToCultureInfo();
            return culture.HasValue ? culture.Value : CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// The texts of a locale file: an object of keys and texts. Nested objects and arrays give
        /// keys joined with dots ("peer_names.0").
        /// </summary>
        private static Dictionary<string, string> ReadLocales(JSONNode json)
        {
            var locales = new Dictionary<string, string>();
            if (json != null)
            {
                Flatten(JToken.Parse(json.ToString()), string.Empty, locales);
            }

            return locales;
        }

        private static void Flatten(JToken token, string prefix, Dictionary<string, string> locales)
        {
            var node = token as JObject;
            if (node != null)
            {
                foreach (var property in node.Properties())
                {
                    Flatten(property.Value, prefix.Length == 0 ? property.Name : prefix + "." + property.Name, locales);
                }
                return;
            }

            var array = token as JArray;
            if (array != null)
            {
                for (var i = 0; i < array.Count; i++)
                {
                    Flatten(array[i], prefix.Length == 0 ? i.ToString(CultureInfo.InvariantCulture) : prefix + "." + i, locales);
                }
                return;
            }

            if (prefix.Length > 0 && token.Type != JTokenType.Null)
            {
                locales[prefix] = token.Type == JTokenType.String ? (string)token : token.ToString();
            }
        }
    }
}
