/*
 * Parses the JSON payload delivered with a local notification into a string dictionary and derives
 * its notification type from it. The constructor does all the work, so Payload and Type are fixed
 * afterwards.
 */
namespace Alsanor.Adv5.Services
{
	using System.Collections.Generic;
	using System;
	using Alsanor.Adv5.Core;
	using Alsanor.Foundation.Json;

	/// <summary>
	/// All responses to a local notification have this class as payload.
	/// </summary>
	public class LocalNotificationResponse
	{
		public LocalNotificationResponse(string json)
		{
			// Null or empty input becomes an empty object, which gives an empty Payload and Type
			// None.
			json = !string.IsNullOrEmpty(json) ? json : "{}";
			this.Payload = JSON.Deserialize<Dictionary<string, string>>(json);
			this.Type = this.GetNotificationHandlerType(this.Payload);
		}

		public Dictionary<string, string> Payload { get; private set; }

		public LocalNotificationType Type { get; private set; }

		private LocalNotificationType GetNotificationHandlerType(Dictionary<string, string> userInfo)
		{
			string type;
			if (userInfo.TryGetValue(NotificationConstants.NotificationTypeKey, out type))
			{
				// The stored name must exactly match a LocalNotificationType member, as the
				// providers write it with ToString. Enum.Parse throws for any other value.
				return (LocalNotificationType)Enum.Parse(typeof(LocalNotificationType), type);
			}

			return LocalNotificationType.None;
		}
	}
}
