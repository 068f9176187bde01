/*
 * Records a report against the local player inside a game state save and forces that save to be
 * written.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Mailbox;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.PlayerProfiles
{
	public class ReportLocalUserCommand : ICommand
	{
		private readonly string reportedByUser;

		public ReportLocalUserCommand(string reportedByUser)
		{
			this.reportedByUser = reportedByUser;
		}

		[Inject] public PlayerProfileStateService PlayerProfileStateService { private get; set; }

		[Inject] public IGameStateService GameStateService { private get; set; }

		[Inject] public InjectionService InjectionService { private get; set; }

		[Inject] public ITrackingService TrackingService { private get; set; }

		public void Execute()
		{
			GameStateService.Save(() =>
			{
				// State is read before ReportLocalUser so it can be compared after the call, and
				// so tracking gets the name from before it.
				bool wasBlokedBefore = PlayerProfileStateService.IsLocalUserBlocked();
				string previousName = PlayerProfileStateService.State.JuneName;
				
				PlayerProfileStateService.ReportLocalUser(reportedByUser);
				
				// only notify if we were not blocked before & we are blocked now 
				if (!wasBlokedBefore && PlayerProfileStateService.IsLocalUserBlocked())
				{
					// Sends a mailbox notification created with "ChangeName", then tracks a
					// "reverted" action with the earlier name.
					InjectionService.Inject(new CreateNotificationMailboxMessageCommand("ChangeName")).Execute();
					TrackUserBlocked(previousName);
				}
			});
			// Called after Save so the report is written at once.
			GameStateService.ForceSaveGameState();
		}
		
		private void TrackUserBlocked(string previousName)
		{
			var data = new Dictionary<string, object>
			{
				{"user_action", "reverted"},
				{"subtype2", previousName}
			};
			
			TrackingService.Track("player_profile", data);
		}
	}
}
