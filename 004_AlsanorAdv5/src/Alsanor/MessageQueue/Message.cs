using Newtonsoft.Json;

namespace Alsanor.MessageQueue
{
    /// <summary>
    /// One message of a user's queue: who sent it, when it was queued (microseconds since the Unix
    /// epoch, the order of the queue) and its content.
    /// </summary>
    public class Message<T>
    {
        [JsonProperty("timestamp")]
        public long TimestampInMicroSeconds;

        [JsonProperty("sender_id")]
        public string SenderUserId;

        [JsonProperty("content")]
        public T Content;
    }
}
