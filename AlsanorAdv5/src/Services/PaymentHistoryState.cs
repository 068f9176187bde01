/*
 * Holds one purchase record as saved JSON. Private fields carry the short JSON keys, and the
 * public properties expose them; the properties are marked JsonIgnore so each value is written
 * only once. Every setter calls Assert.InWriteMode before it changes the field.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// One purchase: pending from the store's start until its rewards are granted. SaleId marks a
    /// holiday sale, PackageId with OfferId a life-cycle offer.
    /// </summary>
    public class PaymentHistoryState
    {
        [JsonProperty("product")]
        private string productId;

        [JsonProperty("sale")]
        private string saleId;

        [JsonProperty("package")]
        private string packageId;

        [JsonProperty("offer")]
        private string offerId;

        /// <summary>
        /// The initializer makes a record pending when it is created in code. A loaded record whose
        /// JSON has no pending key also stays pending, because Newtonsoft.Json only assigns the
        /// fields whose keys it finds.
        /// </summary>
        [DefaultValue(true)]
        [JsonProperty("pending")]
        private bool pending = true;

        /// <summary>
        /// The time goes through UnixDateTimeConverter and stays DateTime.MinValue until a setter
        /// or a loaded value replaces it.
        /// </summary>
        [JsonConverter(typeof(UnixDateTimeConverter))]
        [JsonProperty("time")]
        private DateTime time = DateTime.MinValue;

        /// <summary>
        /// The property names differ from the JSON keys; only the strings in JsonProperty decide
        /// what loads from an existing save.
        /// </summary>
        [JsonIgnore]
        public string ProductId
        {
            get { return productId; }
            set
            {
                Assert.InWriteMode();
                productId = value;
            }
        }

        [JsonIgnore]
        public string SaleId
        {
            get { return saleId; }
            set
            {
                Assert.InWriteMode();
                saleId = value;
            }
        }

        [JsonIgnore]
        public string PackageId
        {
            get { return packageId; }
            set
            {
                Assert.InWriteMode();
                packageId = value;
            }
        }

        [JsonIgnore]
        public string OfferId
        {
            get { return offerId; }
            set
            {
                Assert.InWriteMode();
                offerId = value;
            }
        }

        [JsonIgnore]
        public bool Pending
        {
            get { return pending; }
            set
            {
                Assert.InWriteMode();
                pending = value;
            }
        }

        /// <summary>
        /// When the purchase started, then when it completed.
        /// </summary>
        [JsonIgnore]
        public DateTime Time
        {
            get { return time; }
            set
            {
                Assert.InWriteMode();
                time = value;
            }
        }
    }
}
