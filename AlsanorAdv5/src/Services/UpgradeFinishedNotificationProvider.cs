/*
 * Builds one local notification per iso item whose upgrade is still running, timed to that
 * upgrade's span. It first works out how many flowers the next unlockable scene still needs. The
 * first qualifying item whose upgrade adds at least that many flowers gets the scene-unlocked text
 * instead of the item-complete text. A ref flag shared across the loop lets only one item take
 * that role. Each request's user info records the UpgradeFinished type and the item id.
 */
namespace Alsanor.Adv5.Services
{
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using Alsanor.Adv5.Core;
	using NotificationConstants = Alsanor.Adv5.Core.NotificationConstants;

	public class UpgradeFinishedNotificationProvider : ILocalNotificationProvider
	{
		[Inject]
		public IsoItemStateService IsoItemStateService { private get; set; }

		[Inject]
		public FlowerStateService FlowerStateService { private get; set; }

		[Inject]
		public SceneConfigService SceneConfigService { private get; set; }

		[Inject]
		public Core.IScheduler Scheduler { private get; set; }

		[Inject]
		public LocalisationService LocalisationService { private get; set; }

		public List<LocalNotificationRequest> GetNotificationData()
		{
			var notifications = new List<LocalNotificationRequest>();

			var sceneUnlockedMessageScheduled = false;

			// Computed once before the loop, so each item is compared with this same count and not
			// with a running total.
			var missingFlowers = GetMissingFlowers();
			var upgradingIsoItems = GetUpgradingIsoItems();

			foreach (var isoItem in upgradingIsoItems)
			{
				var request = CreateNotificationData(isoItem, missingFlowers, ref sceneUnlockedMessageScheduled);
				notifications.Add(request);
			}

			return notifications;
		}

		private int GetMissingFlowers()
		{
			// Example: the next scene needs 40 flowers and the player has 35, so 5 are missing.
			var sceneConfig = SceneConfigService.GetNextUnlockableConfig(FlowerStateService.MaxFlowers);
			if (sceneConfig != null)
				return sceneConfig.Unlock.Flowers - FlowerStateService.GetCurrentFlowers();

			// With no next scene config, int.MaxValue makes the unlock test fail unless an item
			// adds exactly that many flowers.
			return int.MaxValue;
		}

		private IEnumerable<IsoItemState> GetUpgradingIsoItems()
		{
			// Skips items at max level, upgrades that can already be finished now and upgrades
			// shorter than MinUpgradeTimeInMinutes in seconds. The query is lazy, so it runs, and
			// reads the current time, during the loop.
			return IsoItemStateService.PlayerIsoItems.Where(item => item.IsUpgradeInProgress
				&& !item.HasReachedMaxLevel()
				&& !item.IsUpgradeReadyToBeFinished(Scheduler.UtcNow)
				&& !(item.GetUpgradeDuration() < NotificationConstants.MinUpgradeTimeInMinutes * 60));
		}

		private LocalNotificationRequest CreateNotificationData(IsoItemState isoItem, int missingFlowers,
			ref bool sceneUnlockedMessageScheduled)
		{
			// Example with 5 flowers missing: item A adds 3 and gets the item text. B adds 6, gets
			// the scene text and sets the flag. C adds 7 but gets the item text because the flag
			// is already set. Order follows PlayerIsoItems.
			var isSceneUnlock = !sceneUnlockedMessageScheduled && !(GetFlowersToBeAdded(isoItem) < missingFlowers);
			sceneUnlockedMessageScheduled |= isSceneUnlock;

			var additionalTitle = GetAdditionalTitle(isoItem, isSceneUnlock);
			var message = GetMessage(isoItem, isSceneUnlock);
			var timeInSeconds = GetTimeInSeconds(isoItem);
			var userInfo = CreateUserInfo(isoItem.Id);

			return new LocalNotificationRequest(additionalTitle, message, timeInSeconds, userInfo);
		}

		private static int GetFlowersToBeAdded(IsoItemState isoItem) {
			// Flowers gained by the upgrade: next-level flowers minus current-level flowers.
			return 	isoItem.NextLevelConfig().Flowers - isoItem.CurrentLevelConfig().Flowers;
		}

		private string GetMessage(IsoItemState isoItem, bool isSceneUnlock) {
			return isSceneUnlock ?
				LocalisationService.GetTextWithEmoji("notification.local.unlockedscene") :
				LocalisationService.GetTextWithEmoji("notification.local.itemcomplete", "item_name", LocalisationService.GetIsoItemName(isoItem.Id));
		}

		private string GetAdditionalTitle(IsoItemState isoItem, bool isSceneUnlock) {
			return isSceneUnlock ?
				LocalisationService.GetTextWithEmoji("notification.local.unlockedscene.title") :
				LocalisationService.GetTextWithEmoji("notification.local.itemcomplete.title", "item_name", LocalisationService.GetIsoItemName(isoItem.Id));
		}

		private int GetTimeInSeconds(IsoItemState isoItem)
		{
			var remainingTimeInSeconds = (int)isoItem
				.GetCurrentUpgradeProgressAsTimeSpan(Scheduler.UtcNow)
				.TotalSeconds;

			// Keeps the delay at no less than MinNotificationTimeInSeconds, even for an upgrade
			// that is nearly done.
			return Mathf.Max(NotificationConstants.MinNotificationTimeInSeconds, remainingTimeInSeconds);
		}

		private Dictionary<string, string> CreateUserInfo(string isoItemId)
		{
			var userInfo = new Dictionary<string, string>();

			// The type lets LocalNotificationResponse resolve UpgradeFinished, and the item id
			// says which item finished.
			userInfo.Add(NotificationConstants.NotificationTypeKey, LocalNotificationType.UpgradeFinished.ToString());
			userInfo.Add(NotificationConstants.IsoItemKey, isoItemId);

			return userInfo;
		}
		
	}
}
