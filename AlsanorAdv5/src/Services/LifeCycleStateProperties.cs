/*
 * Holds the saved state of one package sale and adds read-only queries and a purchase counter on
 * top of it. Each value lives in a private field that Json.NET reads and writes under a short key.
 * The public property over that field is skipped by Json.NET, and its setter calls
 * Assert.InWriteMode() before writing. An offer is found by its position in PackageConfig.Offers,
 * and that same index selects its entries in PurchaseCount and PackageConfig.MaxPurchases.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class LifeCycleSaleState
    {

        [JsonProperty("end"), JsonConverter(typeof(UnixDateTimeConverter))]
        private DateTime endTime;
        [JsonIgnore]
        public DateTime EndTime { get { return endTime; } set { Assert.InWriteMode(); endTime = value; } }

        [JsonProperty("cnt")]
        private int[] purchaseCount;
        [JsonIgnore]
        public int[] PurchaseCount { get { return purchaseCount; } set { Assert.InWriteMode(); purchaseCount = value; } }

        [JsonProperty("id")]
        private string packageId;
        [JsonIgnore]
        public string PackageId { get { return packageId; } set { Assert.InWriteMode(); packageId = value; } }

        [JsonProperty("sgmt")]
        private string segment;
        [JsonIgnore]
        public string Segment { get { return segment; } set { Assert.InWriteMode(); segment = value; } }

        [JsonProperty("cfg")]
        private LifeCyclePackagesConfig.PackageConfig packageConfig = new LifeCyclePackagesConfig.PackageConfig();
        [JsonIgnore]
        public LifeCyclePackagesConfig.PackageConfig PackageConfig { get { return packageConfig; } set { Assert.InWriteMode(); packageConfig = value; } }

        [JsonProperty("alrt")]
        private int saleAlertInSeconds { get; set; }
        [JsonIgnore]
        public int SaleAlertInSeconds { get { return saleAlertInSeconds; } set { Assert.InWriteMode(); saleAlertInSeconds = value; } }

        [JsonProperty("rmdr"), JsonConverter(typeof(UnixDateTimeConverter))]
        private DateTime nextReminderTime { get; set; }
        [JsonIgnore]
        public DateTime NextReminderTime { get { return nextReminderTime; } set { Assert.InWriteMode(); nextReminderTime = value; } }

        [JsonProperty("previous")]
        private List<string> previousPackages = new List<string>();
        [JsonIgnore]
        public GameStateList<string> PreviousPackages { get; private set; }

        /// <summary>
        /// Builds PreviousPackages so a new instance has it at once. When loading, Json.NET calls
        /// this constructor, fills the fields, then calls OnDeserializedMethod again, which
        /// rebuilds PreviousPackages from the loaded list.
        /// </summary>
        public LifeCycleSaleState()
        {
            OnDeserializedMethod(new StreamingContext());
        }

        [OnDeserialized]
        private void OnDeserializedMethod(StreamingContext context)
        {
            PreviousPackages = new GameStateList<string>(previousPackages);
        }

        /// <summary>
        /// Code edits PreviousPackages, not the serialized field, so its contents are copied back
        /// into that list just before writing.
        /// </summary>
        [OnSerializing]
        internal void OnSerializingMethod(StreamingContext context)
        {
            previousPackages = PreviousPackages.ToList();
        }
    }
}

public static class LifeCycleSaleStateExtensions
{
    public static bool ShouldShowReminder(this Alsanor.Adv5.Services.LifeCycleSaleState state, IScheduler scheduler)
    {
        return scheduler.UtcNow > state.NextReminderTime;
    }

    public static bool IsSaleRunning(this Alsanor.Adv5.Services.LifeCycleSaleState state, IScheduler scheduler)
    {
        return scheduler.UtcNow < state.EndTime;
    }

    public static bool IsSaleEndingSoon(this Alsanor.Adv5.Services.LifeCycleSaleState state, IScheduler scheduler)
    {
        // Compares the seconds left with SaleAlertInSeconds. With an alert of 60, 61 seconds left
        // gives false and 59 gives true. After EndTime the remaining time is negative, so a
        // finished sale also returns true.
        return (state.EndTime - scheduler.UtcNow).TotalSeconds < state.SaleAlertInSeconds;
    }

    public static bool IsCurrentSaleSoldOut(this Alsanor.Adv5.Services.LifeCycleSaleState state)
    {
        // Returns true only when every offer's purchase count is at or above its max; an empty
        // Offers array counts as sold out.
        return Array.TrueForAll(state.PackageConfig.Offers, offer => IsOfferSoldOut(state, offer));
    }

    public static void PurchaseOffer(this Alsanor.Adv5.Services.LifeCycleSaleState state, string offerId)
    {
        int offerIndex = GetOfferIndex(state, offerId);
        state.PurchaseCount[offerIndex]++;
    }

    public static int GetOfferPurchaseCount(this Alsanor.Adv5.Services.LifeCycleSaleState state, string offerId)
    {
        return state.PurchaseCount[GetOfferIndex(state, offerId)];
    }

    public static bool IsOfferSoldOut(this Alsanor.Adv5.Services.LifeCycleSaleState state, string offerId)
    {
        int maxPurchaseCount = GetOfferMaxPurchases(state, offerId);
        int purchaseCount = GetOfferPurchaseCount(state, offerId);
        return purchaseCount >= maxPurchaseCount;
    }

    /// <summary>
    /// Returns -1 when offerId is not in Offers. The callers index arrays with the result directly,
    /// so an unknown id throws IndexOutOfRangeException.
    /// </summary>
    static int GetOfferIndex(this Alsanor.Adv5.Services.LifeCycleSaleState state, string offerId)
    {
        return Array.FindIndex(state.PackageConfig.Offers, offer => offer == offerId);
    }

    static int GetOfferMaxPurchases(this Alsanor.Adv5.Services.LifeCycleSaleState state, string offerId)
    {
        return state.PackageConfig.MaxPurchases[GetOfferIndex(state, offerId)];
    }
}
