/*
 * Blocks a remote user: it marks them as reported in saved state and queues a "report_user"
 * message addressed to the reported user's id, carrying the sender's id. It then tracks a
 * "block_user" event.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Alsanor.Adv5.PlayerProfiles
{
	public class ReportRemoteUserCommand : ICommand
	{
		private readonly ISocialUser user;

		public ReportRemoteUserCommand(ISocialUser user)
		{
			this.user = user;
		}

		[Inject] public PlayerProfileStateService PlayerProfileStateService { private get; set; }
		[Inject] public MessageQueueService MessageQueueService { private get; set; }
		[Inject] public ITrackingService TrackingService { private get; set; }
		[Inject] public IGameStateService GameStateService { private get; set; }

		public void Execute()
		{
			ReportUser();
			Track();
		}

		private void ReportUser()
		{
			string reportedUserId = user.GetSbsUserId();
			// The sender id comes from the current authentication context.
			string sendingUserId = Alsanor.Services.SBS.Authentication.GetUserContext().user_id;

			GameStateService.Save(() => PlayerProfileStateService.ReportRemoteUser(reportedUserId));
			// The push is started without being awaited, so Execute returns before the message is
			// sent.
			MessageQueueService.Push(reportedUserId, "report_user", new ReportData { UserId = sendingUserId }).Start();
		}
		
		private void Track()
		{
			var data = new Dictionary<string, object>();
			data.SafeAdd("user_action", "block_user");
			data.SafeAdd("subtype1", user.GetSbsUserId());
			
			TrackingService.Track("player_profile", data);
		}

		public class ReportData
		{
			/// <summary>
			/// Serialized under the JSON key "id".
			/// </summary>
			[JsonProperty("id")]
			public string UserId;
		}
	}
}
