/*
 * Carries a drink message's id, type and expiry as JSON, with the expiry stored as a Unix
 * timestamp, and builds new drink ids.
 */
namespace Alsanor.Adv5.Services
{
    using System;
    using Newtonsoft.Json;
    using Alsanor.Adv5.Core;
    using Alsanor.Services.AssetBundleManager;
    using static Alsanor.Services.SBS;

    public class DrinkMessageData
    {
        [JsonProperty("udid")] public string Id;
        [JsonProperty("type")] public string DrinkType;
        
        [JsonConverter(typeof(UnixDateTimeConverter))]
        [JsonProperty("expires")]
        public DateTime ExpirationDate;
        
        /// <summary>
        /// The older name of CreateUniqueDrinkId.
        /// </summary>
        public static string CreateDrinkId(IScheduler scheduler)
        {
            return CreateUniqueDrinkId(scheduler);
        }

        public static string CreateUniqueDrinkId(IScheduler scheduler)
        {
            // The id is the MD5 hash of the current user's id followed by the current Unix
            // timestamp, so it depends on who creates it and when.
            return MD5Util.GetMd5Hash(string.Concat(Authentication.GetUserContext().user_id, scheduler.UtcNow.ToUnixTimestamp()));
        }
    }
}
