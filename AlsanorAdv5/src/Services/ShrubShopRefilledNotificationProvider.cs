/*
 * Supplies the shrub shop refill local notification. It returns one request when the visit-friends
 * shrub shop is not full and an empty list otherwise. The request carries the VisitFriend type in
 * its user info and fires at the next refill time, but never sooner than the minimum number of
 * hours.
 */
namespace Alsanor.Adv5.Services
{
	using System.Collections.Generic;
	using UnityEngine;
	using Alsanor.Adv5.Core;
	using NotificationConstants = Alsanor.Adv5.Core.NotificationConstants;

	public class ShrubShopRefilledNotificationProvider : ILocalNotificationProvider
	{
		[Inject]
		public LocalisationService LocalisationService { private get; set; }

		[Inject]
		public VisitFriendsStateService VisitFriendsStateService { private get; set; }

		public List<LocalNotificationRequest> GetNotificationData()
		{
			var notifications = new List<LocalNotificationRequest>();

			var hasSpace = !VisitFriendsStateService.ShrubShopIsFull();
			if (hasSpace)
			{
				notifications.Add(CreateNotificationData());
			}

			return notifications;
		}

		private LocalNotificationRequest CreateNotificationData()
		{
			var title = LocalisationService.GetText("notification.local.retention1day.title");
			var message = LocalisationService.GetTextWithEmoji("notification.local.visit_friends.shrubs_refilled");
			var userInfo = CreateUserInfo();

			var request = new LocalNotificationRequest(title, message, GetTimeInSeconds(), userInfo);
			return request;
		}

		private Dictionary<string, string> CreateUserInfo()
		{
			var userInfo = new Dictionary<string, string>();

			userInfo.Add(NotificationConstants.NotificationTypeKey, LocalNotificationType.VisitFriend.ToString());

			return userInfo;
		}

		private int GetTimeInSeconds()
		{
			// Truncates the refill time span to whole seconds; the cast drops any fraction.
			int remainingTimeInSeconds = (int)VisitFriendsStateService.GetNextRefillTime().TotalSeconds;

			// The cast binds to the hour constant alone, before it is converted to seconds.
			// Example: a refill due in 1800 s is pushed out to the minimum whenever that minimum
			// is above 1800 s; otherwise the refill time is used.
			return Mathf.Max(
				(int)NotificationConstants.MinShrubShopNotificationTimeInHours * 60 * 60,
				remainingTimeInSeconds);
		}
	}
}
