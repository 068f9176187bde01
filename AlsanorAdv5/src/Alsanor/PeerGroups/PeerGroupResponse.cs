using System.Collections.Generic;
using Newtonsoft.Json;

namespace Alsanor.PeerGroups
{
    /// <summary>
    /// Answer of the peer group service: the status, the group the user is in and the data that
    /// each member of the group registered.
    /// </summary>
    public class PeerGroupResponse<T>
    {
        [JsonIgnore]
        public PeerGroupResponseStatus Status;

        [JsonProperty("group_id")]
        public string GroupId;

        [JsonProperty("users")]
        public Dictionary<string, T> Users = new Dictionary<string, T>();
    }
}
