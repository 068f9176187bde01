/*
 * JSON-mapped flags for whether an iso item may be sold, moved, bought again or connected.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class IsoItemBehaviourConfig
    {
        [JsonProperty("can_be_sold")]
        public bool CanBeSold;

        [JsonProperty("can_be_moved")]
        public bool CanBeMoved;

        [JsonProperty("can_be_bought_again")]
        public bool CanBeBoughtAgain;

        [JsonProperty("is_connectable")]
        public bool IsConnectable;
    }
}
