/*
 * Describes a timed seasonal event read from JSON: its start and end times, the currency needed, a
 * center-piece reward and collection items that each carry a currency amount. Extension methods
 * compare the times with a UTC now passed in by the caller, look up items by iso id and build the
 * event's asset bundle name. Lookups go through CollectionItemDictionary, which JSON never fills,
 * so it must be built from CollectionItems before ContainsItem or GetCollectionItem is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class SeasonalConfig
    {
        public const string TutorialId = "tutorial";
        public const double TutorialMinDuration = 7.0f;

        [JsonProperty("id")]
        public string Id;

        /// <summary>
        /// Read with the Newtonsoft.Json Unix timestamp converter, so the JSON holds seconds since
        /// the Unix epoch rather than a date string.
        /// </summary>
        [JsonProperty("start"), JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime StartTime;

        [JsonProperty("end"), JsonConverter(typeof(UnixDateTimeConverter))]
        public DateTime EndTime;
        
        [JsonProperty("currency_needed")]
        public int CurrencyNeeded;

        [JsonProperty("reward")]
        public RewardConfig CenterPiece;

        [JsonIgnore]
        public Dictionary<string, CollectionItemConfig> CollectionItemDictionary;

        [JsonProperty("collection_items")]
        public CollectionItemConfig[] CollectionItems = new CollectionItemConfig[0];
        
        [DefaultValue("#4997b9"), JsonProperty("col_1")]
        public string ProgressColorAsHex = "#4997b9";
        
        [DefaultValue("#1155cc"), JsonProperty("col_2")]
        public string ProgressColorExpectedAsHex = "#1155cc";
        

        public class CollectionItemConfig
        {
            [JsonProperty("iso_id")]
            public string IsoItemId;

            [JsonProperty("cur")]
            public int CurrencyAmount;
        }

        public class RewardConfig
        {
            [JsonProperty("id")]
            public string Id;
        }
    }

    public static class SeasonalConfigExtensions
    {
        public static bool HasStarted(this SeasonalConfig config, DateTime utcNow)
        {
            // Inclusive, so an event counts as started at the exact StartTime.
            return utcNow >= config.StartTime;
        }

        public static TimeSpan GetTimeTillStart(this SeasonalConfig config, DateTime utcNow)
        {
            // Turns negative once utcNow passes StartTime, and GetTimeTillEnd behaves the same way
            // for EndTime.
            return config.StartTime - utcNow;
        }

        public static TimeSpan GetTimeTillEnd(this SeasonalConfig config, DateTime utcNow)
        {
            return config.EndTime - utcNow;
        }

        public static bool ContainsItem(this SeasonalConfig config, string isoItemId)
        {
            return config.CollectionItemDictionary.ContainsKey(isoItemId);
        }

        public static bool IsReward(this SeasonalConfig config, string isoItemId)
        {
            // Plain string equality with the reward id; a null CenterPiece throws
            // NullReferenceException.
            return isoItemId == config.CenterPiece.Id;
        }

        public static SeasonalConfig.CollectionItemConfig GetCollectionItem(this SeasonalConfig config, string isoItemId)
        {
            // Throws KeyNotFoundException for an id not in the dictionary, so call ContainsItem
            // first when the id may be unknown.
            return config.CollectionItemDictionary[isoItemId];
        }

        public static string GetAssetBundleName(this SeasonalConfig config)
        {
            return string.Format(AssetBundleConstants.SeasonalBundlePathFormat, config.Id);
        }
    }
}
