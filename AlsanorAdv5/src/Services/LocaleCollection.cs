using System.Collections.Generic;

using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Collection of locaisation language.
    /// It's just a Dictionary with extra data and behaviour.
    /// </summary>
    public class LocaleCollection
    {
        private Dictionary<string, string> data = new Dictionary<string, string>();
        private AlsanorSystemLanguage language;

        public LocaleCollection() : this(AlsanorSystemLanguage.English)
        {
        }

        public LocaleCollection(AlsanorSystemLanguage language)
        {
            this.language = language;
        }

        public LocaleCollection(Dictionary<string, string> data, AlsanorSystemLanguage language) : this(language)
        {
            // The given dictionary is used as it is, so later Add calls change the caller's
            // dictionary too.
            this.data = data;
        }

        /// <summary>
        /// Add or replace a locale into the locales.
        /// </summary>
        public void Add(string key, string value)
        {
            data.AddOrReplace(key, value);
        }

        /// <summary>
        /// Will append the locales.
        /// </summary>
        public void Add(Dictionary<string, string> newData)
        {
            foreach (var item in newData)
            {
                data.AddOrReplace(item.Key, item.Value);
            }
        }

        public string this[string key]
        {
            get
            {
                // On CI builds with the TextKeys language the key itself is returned, so raw keys
                // show in place of text even when the key is missing from the data.
                if (AppEnvironment.GetCurrent() == AppEnvironment.CI && this.language == AlsanorSystemLanguage.TextKeys)
                {
                    return key;
                }

                // Outside that case a key missing from the data makes the dictionary throw.
                return data[key];
            }
            set
            {
                data[key] = value;
            }
        }

        /// <summary>
        /// Returns true if the locale contains the key.
        /// </summary>
        /// <param name="key">The key.</param>
        public bool ContainsKey(string key)
        {
            // This matches the indexer, so in TextKeys mode every key counts as present.
            if (AppEnvironment.GetCurrent() == AppEnvironment.CI && language == AlsanorSystemLanguage.TextKeys)
            {
                return true;
            }

            return data.ContainsKey(key);
        }

        public void SetLanguage(AlsanorSystemLanguage currentLanguage)
        {
            language = currentLanguage;
        }
    }

    public static class LocaleCollectionExtensions
    {
        /// <summary>
        /// Safe check to see if providing locale collection contains a non empty locale.
        /// </summary>
        public static bool SafeContains(this LocaleCollection collection, string key)
        {
            // In TextKeys mode on CI this is true for any non-empty key, since the indexer gives
            // back the key.
            return collection != null && collection.ContainsKey(key) && !collection[key].IsNullOrEmpty();
        }
    }
}
