/*
 * JSON shape of one local notification: an id, an active flag that is true unless the JSON says
 * otherwise, a delay and a local trigger time.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class LocalNotificationsConfig
    {
        [JsonProperty("active"), System.ComponentModel.DefaultValue(true)]
        public bool Active = true;

        [JsonProperty("id")]
        public string Id;

        [JsonProperty("delay"), System.ComponentModel.DefaultValue(0)]
        public int Delay;

        [JsonProperty("local_time"), System.ComponentModel.DefaultValue(0)]
        public int TriggerTime;
    }
}
