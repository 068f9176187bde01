using System;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Guards the schedule against clock changes: the latest time the game has seen and how many
    /// sessions were started. When the clock shows an earlier time than LastSeenTime the user is
    /// travelling in time.
    /// </summary>
    public class TimeTravelState
    {
        [JsonProperty("last_seen")]
        public DateTime LastSeenTime { get; set; } = DateTime.MinValue;

        [JsonProperty("travelling")]
        public bool IsTravellingInTime { get; set; }

        [JsonProperty("sessions")]
        public int SessionCount { get; set; }
    }
}
