using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// What the player shares with the anonymous peer group: the progress that the group shows.
    /// </summary>
    public class PeerGroupUserData
    {
        [JsonProperty("max_flowers")]
        public int MaxFlowers;
    }
}
