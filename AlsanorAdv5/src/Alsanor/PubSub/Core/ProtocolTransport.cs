using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Alsanor.PubSub.Core
{
    /// <summary>
    /// One Phoenix channel frame, sent and received as the JSON array
    /// [join_ref, ref, topic, event, payload]. A missing join reference or reference reads as an
    /// empty string and is written as null.
    /// </summary>
    public class ProtocolTransport
    {
        public string JoinReference { get; private set; }
        public string Reference { get; private set; }
        public string Topic { get; private set; }
        public string Event { get; private set; }
        public JToken Payload { get; private set; }

        public ProtocolTransport(string joinReference, string reference, string topic, string eventName, JObject payload)
        {
            JoinReference = joinReference ?? string.Empty;
            Reference = reference ?? string.Empty;
            Topic = topic;
            Event = eventName;
            Payload = payload ?? new JObject();
        }

        /// <summary>
        /// Parses a received frame.
        /// </summary>
        public ProtocolTransport(string message)
        {
            var frame = JArray.Parse(message);
            JoinReference = (string)frame[0] ?? string.Empty;
            Reference = (string)frame[1] ?? string.Empty;
            Topic = (string)frame[2];
            Event = (string)frame[3];
            Payload = frame[4] ?? new JObject();
        }

        public string Serialize()
        {
            var frame = new JArray(
                JoinReference.Length == 0 ? null : JoinReference,
                Reference.Length == 0 ? null : Reference,
                Topic,
                Event,
                Payload);
            return frame.ToString(Formatting.None);
        }
    }
}
