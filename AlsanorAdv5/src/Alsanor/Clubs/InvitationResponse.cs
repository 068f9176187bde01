/*
 * JSON form of one club invitation: its id, sender, invited user, club, type and status strings,
 * plus a result code that is never read from or written to JSON.
 */
using Newtonsoft.Json;

namespace Alsanor.Clubs
{
    public class InvitationResponse
    {
        [JsonProperty("id")]
        public string InvitationId { get; set; }

        [JsonProperty("sender_id")]
        public string SenderId { get; set; }

        [JsonProperty("sbs_user_id")]
        public string SbsUserId { get; set; }

        [JsonProperty("club_id")]
        public string ClubId { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonIgnore]
        public ClubResponseResult Result;
    }
}
