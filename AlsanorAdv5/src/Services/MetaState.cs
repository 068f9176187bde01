using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Book-keeping of the saved game: when the user was created, when the state last changed and
    /// the session started, the last consent, and the migrations already applied to this state.
    /// </summary>
    public class MetaState
    {
        [JsonProperty("created")]
        public DateTime UserCreated { get; set; } = DateTime.MinValue;

        [JsonProperty("modified")]
        public DateTime LastModified { get; set; } = DateTime.MinValue;

        [JsonProperty("session_start")]
        public DateTime LastSessionStart { get; set; } = DateTime.MinValue;

        [JsonProperty("consent")]
        public DateTime LastConsent { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Names of the migrations already run on this state, so each runs once.
        /// </summary>
        [JsonProperty("migrations")]
        public List<string> Migrations { get; set; } = new List<string>();

        /// <summary>
        /// Counts every save, so the newer of two copies (device and server) can be told apart.
        /// </summary>
        [JsonProperty("revision")]
        public long Revision { get; set; }
    }
}
