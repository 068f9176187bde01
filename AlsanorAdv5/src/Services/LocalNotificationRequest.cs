/*
 * Immutable description of one local notification to schedule: title text, body, delay in seconds,
 * optional string user info and a badge flag. Providers put the notification type in UserInfo
 * under NotificationConstants.NotificationTypeKey, the same key that LocalNotificationResponse
 * parses.
 */
namespace Alsanor.Adv5.Services
{
	using System.Collections.Generic;
	using Alsanor.Foundation.Json;

	/// <summary>
	/// The request to schedule a local notification.
	/// </summary>
	public class LocalNotificationRequest
	{
		public readonly string AdditionalTitle;
		public readonly string Message;
		public readonly int TimeInSeconds;
		public readonly Dictionary<string, string> UserInfo;
		public readonly bool ShowBadge;

		/// <summary>
		/// UserInfo stays null and ShowBadge stays false unless one of the longer overloads sets
		/// them.
		/// </summary>
		public LocalNotificationRequest(string additionalTitle, string message, int timeInSeconds)
		{
			this.AdditionalTitle = additionalTitle;
			this.Message = message;
			this.TimeInSeconds = timeInSeconds;
		}

		public LocalNotificationRequest(string additionalTitle, string message, int timeInSeconds, Dictionary<string, string> userInfo)
			: this(additionalTitle, message, timeInSeconds)
		{
			this.UserInfo = userInfo;
		}

		public LocalNotificationRequest(string additionalTitle, string message, int timeInSeconds, Dictionary<string, string> userInfo, bool showBadge) : this(additionalTitle, message, timeInSeconds, userInfo)
		{
			ShowBadge = showBadge;
		}

		public override string ToString()
		{
			// Example: a delay of 3600, title T and message M give "[3600s:T] M", then a newline
			// and the serialized user info in parentheses.
			return string.Format("[{0}s:{1}] {2}\n({3})", this.TimeInSeconds, this.AdditionalTitle, this.Message, JSON.Serialize(this.UserInfo));
		}
	}
}
