/*
 * Holds shared settings for local and push notifications: localisation key prefixes and formats,
 * payload keys, and delays, each in the unit its name gives.
 */
using UnityEngine;

namespace Alsanor.Adv5.Core
{
	public static class NotificationConstants
	{
		#region Constants

		public static readonly string FirebaseCloudMessagingSenderId = "YOUR_FCM_SENDER_ID";
		public static readonly int MinNotificationTimeInSeconds = 30;
	    public static readonly int AndroidApiLevelSupportingEmoji = 23; // 23 is called "Marshmallow"

        public static readonly string NotificationsTestEnabledKey = "notifications.test.enabled";
		public static readonly string NotificationTypeKey = "type";

		public static readonly string NotificationLocaBase = "notification.local.";

        public static readonly float MinEnergyInPercent = 0.9f;
		/// <summary>
		/// These two values span 100 to 300 minutes, that is 1 hour 40 minutes to 5 hours.
		/// </summary>
		public static readonly int MinEnergyRefillNotificationTimeInMinutes = 100;
		public static readonly int MaxEnergyRefillNotificationTimeInMinutes = 300;

		public static readonly string IsoItemKey = "iso_id";
		public static readonly int MinUpgradeTimeInMinutes = 30;

		public static readonly int QuitFunnelNotificationTimeInMinutes = 150;
		public static readonly int CollectCoinsNotificationTimeInMinutes = 180;
        /// <summary>
        /// 1380 minutes is 23 hours, while the three-day value of 4320 minutes is exactly 72 hours.
        /// </summary>
        public static readonly int OneDayRetentionNotificationTimeInMinutes = 1380;
		public static readonly int ThreeDayRetentionNotificationTimeInMinutes = 4320;

		public static readonly float LandmarkNotificationTimeOffsetInHours = 3;
		/// <summary>
		/// Both landmark formats start with NotificationLocaBase and take one argument in {0}.
		/// </summary>
		public static readonly string LandmarkNotificationText = "notification.local.renovate.{0}";
		public static readonly string LandmarkNotificationTitleText = "notification.local.renovate.{0}.title";

		public static readonly float MinShrubShopNotificationTimeInHours = 4;
        #endregion
    }
}
