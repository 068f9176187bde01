/*
 * JSON shape of an obstacle reward: a probability and a diamond amount.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class ObstacleRewardConfig
    {
        [JsonProperty("probability")]
        public float Probability;

        [JsonProperty("diamonds")]
        public int Diamonds;
    }
}
