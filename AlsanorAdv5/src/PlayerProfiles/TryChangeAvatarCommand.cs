/*
 * Applies an avatar choice and Facebook image setting from the picker. It saves only when one of
 * them differs from the saved state, and returns whether anything changed.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.PlayerProfiles
{
	public class TryChangeAvatarCommand : IResultCommand<bool>
	{
		private readonly int avatarId;

		private readonly bool isToggleEnabled;

		[Inject] public IGameStateService GameStateService { private get; set; }

		[Inject] public PlayerProfileStateService PlayerProfileStateService { private get; set; }

		[Inject] public ITrackingService TrackingService { private get; set; }

		public TryChangeAvatarCommand(int avatarId, bool isToggleEnabled)
		{
			this.avatarId = avatarId;
			this.isToggleEnabled = isToggleEnabled;
		}

		public bool Execute()
		{
			// The avatar counts only if it is new and unlocked. Example: saved avatar 3, unlocked
			// {1, 3}. Choosing 2 is rejected because it is locked, and choosing 3 is rejected
			// because it is unchanged.
			bool canSelectAvatar = avatarId != PlayerProfileStateService.State.AvatarId && PlayerProfileStateService.State.UnlockedAvatars.Contains(avatarId);
			bool canChangeFacebookUsage = PlayerProfileStateService.State.UseFacebookImage != isToggleEnabled;

			// With avatar 1 chosen, both flags can be true at once. With a locked avatar and an
			// unchanged toggle, nothing is saved or tracked and false is returned.
			bool canChange = canSelectAvatar || canChangeFacebookUsage;
			if (canChange)
			{
				ChangeSelection(canSelectAvatar);
				TrackChanges();
			}
			
			return canChange;
		}

		private void ChangeSelection(bool canSelectAvatar)
		{
			GameStateService.Save(() =>
			{
				if (canSelectAvatar)
				{
					PlayerProfileStateService.SelectAvatar(avatarId);
				}

				// The toggle value is written whenever a save happens, even when only the avatar
				// changed.
				PlayerProfileStateService.ToggleUseFacebookImage(isToggleEnabled);
			});
			GameStateService.ForceSaveGameState();
		}
		
		private void TrackChanges()
		{
			var data = new Dictionary<string, object>();
			data.SafeAdd("user_action", "avatar_select");
			data.SafeAdd("subtype1", avatarId);
			data.SafeAdd("subtype2", isToggleEnabled);
			
			TrackingService.Track("player_profile", data);
		}
	}
}
