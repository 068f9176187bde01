/*
 * JSON-mapped club settings: language, meeting time and logo id.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services {
	public class ClubMetadata {
		[JsonProperty("language")]
		public string Language;

		[JsonProperty("meeting_time")]
		public int MeetingTime;

		[JsonProperty("logo")]
		public int LogoId;
	}
}
