/*
 * One club membership as JSON: the member's user id, tier string and club id.
 */
using Newtonsoft.Json;

namespace Alsanor.Clubs
{
    public class ClubMember
    {
        [JsonProperty("sbs_user_id")]
        public string UserId;

        [JsonProperty("tier")]
        public string Tier;

        [JsonProperty("club_id")]
        public string ClubId;
    }
}
