namespace Alsanor.PubSub
{
    using Newtonsoft.Json;

    /// <summary>
    /// Queue message envelope in the PubSub namespace.
    /// </summary>
    public class MessageQueueMessage<T>
    {
        [JsonProperty("timestamp")] public long Timestamp;

        [JsonProperty("sender_id")] public string SenderId;

        [JsonProperty("content")] public T Content;
    }
}
