/*
 * Reverses a remote user block: it removes the user's report from saved state inside a game state
 * save and tracks an "unblock_user" event with their id.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.PlayerProfiles
{
	public class UnReportRemoteUserCommand : ICommand
	{
		private readonly ISocialUser user;

		public UnReportRemoteUserCommand(ISocialUser user)
		{
			this.user = user;
		}

		[Inject] public PlayerProfileStateService PlayerProfileStateService { private get; set; }
		[Inject] public ITrackingService TrackingService { private get; set; }
		[Inject] public IGameStateService GameStateService { private get; set; }

		public void Execute()
		{
			UnReportUser();
			Track();
		}

		private void UnReportUser()
		{
			GameStateService.Save(() => PlayerProfileStateService.UnReportRemoteUser(user.GetSbsUserId()));
		}
		
		private void Track()
		{
			var data = new Dictionary<string, object>();
			data.SafeAdd("user_action", "unblock_user");
			data.SafeAdd("subtype1", user.GetSbsUserId());
			
			TrackingService.Track("player_profile", data);
		}
	}
}
