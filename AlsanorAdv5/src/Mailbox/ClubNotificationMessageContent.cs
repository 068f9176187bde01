/*
 * JSON payload of one club notification. The command that reads the club_notifications queue
 * passes all four fields to the mailbox state, and JsonProperty maps each wire key onto its field.
 */
namespace Alsanor.Adv5.Mailbox
{
	using Alsanor.Foundation.Json;
	using Alsanor.Coroutines;
	using UnityEngine;
	using UnityEngine.Purchasing;
	using Alsanor.AssetBundles;
	using Newtonsoft.Json;

	public class ClubNotificationMessageContent
	{
		[JsonProperty("sender")]           public string SenderName;
		[JsonProperty("club_name")]           public string ClubName;
		[JsonProperty("type")]           public string MessageType;
		[JsonProperty("club_id")]           public string ClubId;
	}
}
