using System.Collections.Generic;
using Newtonsoft.Json;

namespace Alsanor.Clubs
{
    /// <summary>
    /// Create club request data.
    /// </summary>
    public class CreateClubRequestData<TData>
    {
        [JsonProperty("name")]
        public string Name;

        [JsonProperty("description")]
        public string Description;

        [JsonProperty("data")]
        public TData Data;

        /// <summary>
        /// Always serialized; left unset it is sent as 0.
        /// </summary>
        [JsonProperty("max_members")]
        public int MaxMembers;

        [JsonProperty("members")]
        public List<ClubMember> Members;

        [JsonProperty("status")]
        public string Status;
    }

    /// <summary>
    /// Status strings; the values must match the backend's.
    /// </summary>
    public class ClubStatus
    {
        public static readonly string Open = "open";
        public static readonly string Closed = "closed";
    }
}
