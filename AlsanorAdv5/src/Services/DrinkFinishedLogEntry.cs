/*
 * Activity log entry for a finished drink. Its constructor sets ActivityType, which
 * LogEntryConverter relies on to create this type when reading.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class DrinkFinishedLogEntry : LogEntry
    {
        [JsonProperty("udid")]
        public string DrinkId = string.Empty;

        /// <summary>
        /// DefaultValue attributes match the field initialisers, so zero amounts and an empty type
        /// count as default values during serialisation.
        /// </summary>
        [DefaultValue(0)]
        [JsonProperty("amount")]
        public int GeneratedAmount = 0;

        [DefaultValue(0)]
        [JsonProperty("p_amount")]
        public int PlayerAmount = 0;

        [DefaultValue("")]
        [JsonProperty("dtype")]
        public string DrinkType = string.Empty;

        public DrinkFinishedLogEntry()
        {
            ActivityType = ActivityType.DrinkFinished;
        }
    }
}
