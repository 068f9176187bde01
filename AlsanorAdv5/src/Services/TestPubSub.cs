/*
 * Carries one sent timestamp, serialized by Newtonsoft.Json under the key "sent".
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class TestPubSub
    {
        [JsonProperty("sent")]
        public long SentTimestamp;
    }
}
