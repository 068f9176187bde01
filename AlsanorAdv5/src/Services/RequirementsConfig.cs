using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Built by Json.NET; the flat fields are read from config and then turned into AllRequirements
    /// when deserialization finishes.
    /// </summary>
    public class RequirementsConfig
    {
        // <Level Number>
        [JsonProperty("lvl")]
        public int PlayableSceneNumber;

        /// <summary>
        /// Passed with PlayableSceneNumber to PlayableSceneRequirement, but only when
        /// PlayableSceneNumber is above zero.
        /// </summary>
        [JsonProperty("lvl_max")]
        public int PlayableSceneNumberMax;

        // <Stars>
        [JsonProperty("str")]
        public int StarLevel;

        /// <summary>
        /// Used only together with StarLevel; a max with StarLevel at zero adds no star
        /// requirement.
        /// </summary>
        [JsonProperty("str_max")]
        public int StarLevelMax;

        // <Date start> <Date end>
        [JsonConverter(typeof(UnixDateTimeConverter))]
        [JsonProperty("start_ts")]
        public System.DateTime StartDate;

        /// <summary>
        /// Only read when StartDate is set, so an end date with no start date adds no date
        /// requirement.
        /// </summary>
        [JsonConverter(typeof(UnixDateTimeConverter))]
        [JsonProperty("end_ts")]
        public System.DateTime EndDate;

        // <Seasonal Prize>
        [JsonProperty("seasonal")]
        public float SeasonalV1;

        // <Coins>
        [JsonProperty("coins")]
        public int CoinsV1;

        // <Diamonds>
        [JsonProperty("diamonds")]
        public int DiamondsV1;

        // <Compasses>
        [JsonProperty("compasses")]
        public int CompassesV1;

        // <Energy>
        [JsonProperty("energy")]
        public float EnergyV1;

        // Mastery Boxes
        [JsonProperty("mst_bx")]
        public int MasteryBoxesV1;

        // Star Boxes
        [JsonProperty("str_bx")]
        public int StarBoxesV1;

        // Star Boosters
        [JsonProperty("str_bst")]
        public int StarBoostersV1;

        /// <summary>
        /// Filled by CreateRequirements. Its count is the priority, so a config with more
        /// requirements ranks higher.
        /// </summary>
        public readonly List<IRequirement> AllRequirements = new List<IRequirement>();

        // -------------- Version 2 --------------

        // <Seasonal Prize> Comparator Value (Example: ">2", "<2", "2")
        [JsonProperty("seasonal_v2")]
        public string Seasonal;

        // <Energy> Comparator Value (Example: ">2", "<2", "2")
        [JsonProperty("energy_v2")]
        public string Energy;

        // <Coins> Comparator Value (Example: ">2", "<2", "2")
        [JsonProperty("coins_v2")]
        public string Coins;

        // <Diamonds> Comparator Value (Example: ">2", "<2", "2")
        [JsonProperty("diamonds_v2")]
        public string Diamonds;

        // <Compasses> Comparator Value (Example: ">2", "<2", "2")
        [JsonProperty("compasses_v2")]
        public string Compasses;

        // Mastery Boxes Comparator Value (Example: ">2", "<2", "2")
        [JsonProperty("mst_bx_v2")]
        public string MasteryBoxes;

        // Star Boxes Comparator Value (Example: ">2", "<2", "2")
        [JsonProperty("str_bx_v2")]
        public string StarBoxes;

        // Star Boosters Comparator Value (Example: ">2", "<2", "2")
        [JsonProperty("str_bst_v2")]
        public string StarBoosters;

        //Note: OnDeserializedAttribute is never called when instance is created using Activator.CreateInstance
        [OnDeserialized]
        void OnDeserializedMethod(StreamingContext context) { this.CreateRequirements(); }

        /// <summary>
        /// Lists one requirement per line; this is empty until CreateRequirements has run.
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            foreach (var requirement in AllRequirements)
            {
                sb.AppendLine(requirement.ToString());
            }
            return sb.ToString();
        }
    }
}
