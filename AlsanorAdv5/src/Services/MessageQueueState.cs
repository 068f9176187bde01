using System.Collections.Generic;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// For each message queue topic, the time stamp (Unix microseconds) of the latest message
    /// read, so the next read starts after it.
    /// </summary>
    public class MessageQueueState
    {
        [JsonProperty("queue")]
        public Dictionary<string, long> Queue { get; set; } = new Dictionary<string, long>();
    }
}
