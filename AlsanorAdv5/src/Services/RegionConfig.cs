using Newtonsoft.Json;
using Alsanor.Adv5.Core;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Alsanor.Adv5.Services
{
    public class RegionConfig
    {
        [JsonProperty("island")]
        public IslandId Island;

        [JsonProperty("cost")]
        public CostConfig Cost;

        [JsonIgnore]
        public IntVector Origin;

        [DefaultValue(5)]
        [JsonProperty("size")]
        public int Size = 5;

        [JsonProperty("required_stars")]
        public int RequiredStars;

        [JsonProperty("x")]
        private int x;

        [JsonProperty("y")]
        private int y;

        [JsonProperty("obstacles")]
        public ObstaclesConfig Obstacles;

        [JsonProperty("links")]
        private int[] links = new int[0];

        [JsonIgnore]
        public IntVector[] LinkedRegions;

        public class ObstaclesConfig
        {
            [JsonProperty("1x1")]
            public int SmallAmount;

            [JsonProperty("2x2")]
            public int LargeAmount;
        }

        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            Origin.X = x;
            Origin.Y = y;
            LinkedRegions = new IntVector[this.links.Length / 2];

            for (var i = 0; i < this.links.Length / 2; i++)
            {
                LinkedRegions[i] = new IntVector(this.links[i * 2], this.links[i * 2 + 1]);
            }
        }
    }

    public static class RegionConfigExtensions
    {
        public static bool IsSubregion(this RegionConfig config)
        {
            return config.RequiredStars == 0;
        }
    }
}
