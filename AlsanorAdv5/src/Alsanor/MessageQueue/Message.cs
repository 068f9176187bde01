using Newtonsoft.Json;

namespace Alsanor.MessageQueue
{
    /// <summary>
    /// One message of a user's queue: who sent it and when it was queued (microseconds since the Unix
    /// epoch, the order of the queue).
    /// </summary>
    public class Message
    {
        [JsonProperty("timestamp")]
        public long TimestampInMicroSeconds;

        [JsonProperty("sender_id")]
        public string SenderUserId;
    }

    /// <summary>
    /// A queued message with its content.
    /// </summary>
    public class Message<T> : Message
    {
        [JsonProperty("content")]
        public T Content;
    }
}
