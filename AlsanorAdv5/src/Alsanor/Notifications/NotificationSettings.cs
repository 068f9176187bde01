using System;

namespace Alsanor.Notifications
{
	/// <summary>
	/// One local notification: its id (for Cancel), texts, when it fires and the user info that
	/// comes back when the app is launched from it.
	/// </summary>
	public class NotificationSettings
	{
		public int Id;
		public string Title;
		public string Message;
		public DateTime FireDate;
		public string UserInfo;
		public int BadgeCount;
		public LogLevel LogLevel = LogLevel.Warning;
	}
}
