using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// One slot of the storage: an iso item config id and how many of it are stored.
    /// </summary>
    public class StorageSlotState
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("amount")]
        public int Amount { get; set; }

        /// <summary>
        /// Whether the slot came from the inbox when the storage list joins inbox and storage;
        /// only for the list, never saved.
        /// </summary>
        [JsonIgnore]
        public bool IsStorageListInbox { get; set; }
    }
}
