/*
 * Unity component that keeps SBSTrackingLogAppender registered with LoggerFactory while enabled,
 * using the same Awake and OnEnable flag guard as the error analytics behaviour.
 */
namespace Alsanor.Adv5.Services
{
	using UnityEngine;
	using Alsanor.Services.Tracking;
	using NLog;

	public class SBSTrackingLogAppenderBehaviour : MonoBehaviour
	{
		SBSTrackingLogAppender appender;

		bool isAppenderAdded;

		void Awake()
		{
			appender = new SBSTrackingLogAppender();
			LoggerFactory.AddAppender(Send);
			isAppenderAdded = true;
		}

		void OnEnable()
		{
			if (!isAppenderAdded) {
				LoggerFactory.AddAppender (Send);
				isAppenderAdded = true;
			}
		}

		void OnDisable()
		{
			LoggerFactory.RemoveAppender (Send);
			isAppenderAdded = false;
		}

		void Send(Logger logger, LogLevel logLevel, string message)
		{
			// The logger is passed as null because the tracking appender never reads it.
			appender.Send(null, logLevel, message);
		}
	}
}
