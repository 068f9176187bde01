/*
 * Saved record of when a location was last requested and which country was stored. Both values go
 * to JSON under short keys, and each setter calls Assert.InWriteMode() first.
 */
using System;
using Newtonsoft.Json;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class LocationState
    {
        [JsonProperty("requested"), JsonConverter(typeof(UnixDateTimeConverter))]
        private DateTime lastRequested = DateTime.MinValue;
        [JsonIgnore]
        public DateTime LastRequested { get { return lastRequested; } set { Assert.InWriteMode(); lastRequested = value; } }

        [JsonProperty("country")]
        private string country;
        [JsonIgnore]
        public string Country { get { return country; } set { Assert.InWriteMode(); country = value; } }
    }
}    
