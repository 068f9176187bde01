using Newtonsoft.Json;

namespace Alsanor.PubSub.Core.Types
{
    /// <summary>
    /// Queue message envelope: sender, time and typed content.
    /// </summary>
    public class MessageQueueMessage<T>
    {
        [JsonProperty("timestamp")]
        public long Timestamp;

        [JsonProperty("sender_id")]
        public string SenderId;

        [JsonProperty("content")]
        public T Content;
    }
}
