/*
 * Custom club data that Newtonsoft.Json maps to snake_case keys. Meeting times are hours, and the
 * avatar starts as the default ids.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
	public class ClubDetailMetadata
	{
		public const int DefaultMeetingTime = 20;

		[JsonProperty("meeting_time_local")]
		public int MeetingTime;
		[JsonProperty("meeting_time_utc")]
		public int MeetingTimeUtc;
		[JsonProperty("time_zone")]
		public string TimeZone;
		[JsonProperty("language")]
		public string Language = string.Empty;
		[JsonProperty("avatar")]
		public ClubAvatarId AvatarId = new ClubAvatarId();
	}
}
