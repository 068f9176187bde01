/*
 * Shows an activity-log row for a friend's completed season: an avatar, a localized message with
 * the friend's name and the season, a seasonal sprite, and a button that hides the cafe and then
 * loads that friend's island. PlayerMessageView extends the drink-finished message view with these
 * extra parts. One avatar controller is created per message controller and reused across Update
 * calls until Dispose drops it.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Cafe
{
	public class PlayerMessageView : DrinkFinishedMessageView
	{
		public PlayerProfileAvatarView AvatarView;
		public UnityEngine.UI.Image LeftImageSmall;
		public UnityEngine.UI.Button DeepLinkButton;
	}

	public class PlayerMessageViewController : ActivityLogMessageViewController
	{
		[Inject]
		public InjectionService InjectionService { private get; set; }

		[Inject]
		public SocialFriendsService SocialFriendsService { private get; set; }

		[Inject]
		public SeasonalSpriteRegistry SeasonalSpriteRegistry { private get; set; }

		[Inject]
		public CafeController CafeController { private get; set; }

		/// <summary>
		/// Format for the season_name value: a season id of 7 gives "seasonal.7".
		/// </summary>
		private const string SeasonalLoca = "seasonal.{0}";

		private PlayerMessageView View
		{
			get { return base.View as PlayerMessageView; }
		}

		private PlayerProfileAvatarViewController avatarViewController;

		public override void Init(ActivityLogMessageView view)
		{
			base.Init(view);
			if (avatarViewController == null)
			{
				avatarViewController = InjectionService.Inject<PlayerProfileAvatarViewController>(new PlayerProfileAvatarViewController());
			}
		}

		public override void Update(MessageQueue.Message<LogEntry> data, int index)
		{
			// Entries of any other type leave the row unchanged.
			if (data.Content is SeasonCompleteLogEntry)
			{
				SeasonCompleteLogEntry logEntry = (data.Content as SeasonCompleteLogEntry);
				View.Time.text = logEntry.DisplayedDate.ToLocalTime().ToShortTimeString();
				CreateSeasonCompletedLog(logEntry, data.SenderUserId);
			}
		}

		private void CreateSeasonCompletedLog(SeasonCompleteLogEntry logEntry, string senderId)
		{
			var user = SocialFriendsService.GetUserBySbsUserId(senderId);
			// When the sender is not found among friends, none of the row's avatar, text, button
			// or sprite is set.
			if (user != null)
			{
				avatarViewController.Init(View.AvatarView, user);
				View.MessageText = LocalisationService.GetText("activity_log.message.season_completed",
					"player_name", string.Format(EmphasizedColor, SocialFriendsService.GetFriendName(senderId)),
					"season_name", string.Format(SeasonalLoca, logEntry.SeasonId));

				// Old listeners are cleared first because the same view is updated again and
				// again; without this one click would load several islands.
				View.DeepLinkButton.RemoveAllButtonListeners();
				View.DeepLinkButton.onClick.AddListener(
					() => Coroutines.Coroutines.Start(Coroutines.Coroutines.ContinueWith(
						CafeController.HideAndAwait(),
						() => InjectionService.Inject<LoadFriendIslandCommand>(new LoadFriendIslandCommand(senderId, "activity_log")).Execute()))
				);

				View.LeftImageSmall.sprite = SeasonalSpriteRegistry.GetSprite(logEntry.SeasonId);
			}
		}

		public override void Dispose()
		{
			// Dropping the avatar controller makes the next Init create a new one.
			avatarViewController = null;
			base.Dispose();
		}
	}
}
