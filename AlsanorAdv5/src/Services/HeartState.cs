/*
 * Holds one received heart's message data and sender id. Both are serialized through private
 * fields, and the public setters call Assert.InWriteMode before storing a value.
 */
namespace Alsanor.Adv5.Services
{
    using Newtonsoft.Json;
    using Alsanor.Adv5.Core;

    public class HeartState
    {
        [JsonProperty("data")] private HeartMessageData data;
        [JsonProperty("from")] private string senderId;

        [JsonIgnore]
        public HeartMessageData Data
        {
            get => data;
            set
            {
                Assert.InWriteMode();
                data = value;
            }
        }

        [JsonIgnore]
        public string SenderId
        {
            get => senderId;
            set
            {
                Assert.InWriteMode();
                senderId = value;
            }
        }
    }
}
