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
        /// Left unset (0) it is not sent, nor are unset members, so an edit keeps the club's own.
        /// </summary>
        [JsonProperty("max_members", DefaultValueHandling = DefaultValueHandling.Ignore)]
        public int MaxMembers;

        [JsonProperty("members", NullValueHandling = NullValueHandling.Ignore)]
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
