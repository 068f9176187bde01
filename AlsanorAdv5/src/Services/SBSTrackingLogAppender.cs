/*
 * Sends log messages as dev_log tracking events, but only once tracking is initialised; messages
 * logged before that are dropped.
 */
namespace Alsanor.Adv5.Services
{
	using System.Collections.Generic;
	using Alsanor.Services.Tracking;
	using NLog;

	public class SBSTrackingLogAppender
	{
		public void Send(Logger logger, LogLevel logLevel, string message)
		{
			if (Tracking.IsInitialized)
			{
				// Caps the text at 500 characters. An 800-character message is sent as its first
				// 500.
				var length = message.Length <= 500 ? message.Length : 500;

				var eventParameters = new Dictionary<string, object> {
					{"msg", message.Substring(0, length)},
					{"severity", (int)logLevel }
				};

				Tracking.Track("dev_log", eventParameters);
			}
		}
	}
}
