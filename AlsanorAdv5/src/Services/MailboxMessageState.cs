/*
 * Saved data for one mailbox message, from its id, type and creation time to a reward amount with
 * its currency and box type. Each private field is what Json.NET stores under the key named in its
 * JsonProperty. The public property over each field is left out of JSON and calls
 * Assert.InWriteMode() before any write.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class MailboxMessageState
    {
        [JsonProperty("id")]
        private string id;
        [JsonIgnore]
        public string Id { get { return id; } set { Assert.InWriteMode(); id = value; } }

        /// <summary>
        /// Where a field has a DefaultValue attribute, the attribute matches the value the field
        /// starts with. So a new message is a Story with an empty name, zero amount, no currency
        /// and a StarBox.
        /// </summary>
        [DefaultValue(MailboxMessageType.Story), JsonProperty("type")]
        private MailboxMessageType messageType = MailboxMessageType.Story;
        [JsonIgnore]
        public MailboxMessageType MessageType { get { return messageType; } set { Assert.InWriteMode(); messageType = value; } }

        /// <summary>
        /// Stored as a Unix timestamp through UnixDateTimeConverter. HasExpired counts expiration
        /// days from this value.
        /// </summary>
        [JsonProperty("cr"), JsonConverter(typeof(UnixDateTimeConverter))]
        private DateTime createdDate;
        [JsonIgnore]
        public DateTime CreatedDate { get { return createdDate; } set { Assert.InWriteMode(); createdDate = value; } }

        [DefaultValue(false), JsonProperty("unread")]
        private bool unread;
        [JsonIgnore]
        public bool Unread { get { return unread; } set { Assert.InWriteMode(); unread = value; } }

        [DefaultValue(""), JsonProperty("name")]
        private string name = String.Empty;
        [JsonIgnore]
        public string Name { get { return name; } set { Assert.InWriteMode(); name = value; } }

        [DefaultValue(0), JsonProperty("amount")]
        private int amount = 0;
        [JsonIgnore]
        public int Amount { get { return amount; } set { Assert.InWriteMode(); amount = value; } }

        [DefaultValue(CurrencyType.None), JsonProperty("currency_type")]
        private CurrencyType currencyType = CurrencyType.None;
        [JsonIgnore]
        public CurrencyType CurrencyType { get { return currencyType; } set { Assert.InWriteMode(); currencyType = value; } }

        [DefaultValue(BoxType.StarBox), JsonProperty("box_type")]
        private BoxType boxType = BoxType.StarBox;
        [JsonIgnore]
        public BoxType BoxType { get { return boxType; } set { Assert.InWriteMode(); boxType = value; } }

        [DefaultValue(""), JsonProperty("isoItemId")]
        private string isoItemId = String.Empty;
        [JsonIgnore]
        public string IsoItemId { get { return isoItemId; } set { Assert.InWriteMode(); isoItemId = value; } }

        [DefaultValue(""), JsonProperty("prod_id")]
        private string storeProductId = String.Empty;
        [JsonIgnore]
        public string StoreProductId { get { return storeProductId; } set { Assert.InWriteMode(); storeProductId = value; } }
    }
}   
