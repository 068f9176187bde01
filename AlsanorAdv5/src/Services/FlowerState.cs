using System.Collections.Generic;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Flowers measure the island's beauty: MaxFlowers is the highest total reached (it unlocks
    /// scenes and levels June up), CurrentFlowers what the placed items give now, and
    /// FlowersPerIsland the current flowers of each island.
    /// </summary>
    public class FlowerState
    {
        [JsonProperty("max")]
        public int MaxFlowers { get; set; }

        [JsonProperty("current")]
        public int CurrentFlowers { get; set; }

        [JsonProperty("per_island")]
        public Dictionary<IslandId, int> FlowersPerIsland { get; set; } = new Dictionary<IslandId, int>();
    }
}
