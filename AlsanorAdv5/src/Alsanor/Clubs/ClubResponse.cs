/*
 * JSON shapes for a club as the server returns it, plus a wrapper that pairs a user id with that
 * user's club; the club's metadata type stays generic.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Alsanor.Clubs
{
    public class ClubResponse<TClubMetaData>
    {
        [JsonProperty("name")]
        public string Name;

        [JsonProperty("id")]
        public string Id;

	    [JsonProperty("description")]
        public string Description;

        [JsonProperty("status")]
        public string Status;

        [JsonProperty("data")]
        public TClubMetaData Data;

        /// <summary>
        /// Excluded from JSON, so it never comes from the payload and has to be set after
        /// deserialization.
        /// </summary>
        [JsonIgnore]
        public ClubResponseResult Result;

        /// <summary>
        /// Starts as an empty list, so it is not null when the JSON has no members key.
        /// </summary>
        [JsonProperty("members")]
        public List<ClubMember> Members = new List<ClubMember>();
    }

    public class PlayersClubResponse<TClubMetaData>
    {
        [JsonProperty("sbs_user_id")]
        public string Id;

        [JsonProperty("club")]
        public ClubResponse<TClubMetaData> Club;
    }
}
