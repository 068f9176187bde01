/*
 * Three logging levels for notifications, with implicit values Debug 0, Warning 1 and Error 2.
 */
namespace Alsanor.Notifications {
	public enum LogLevel {
		Debug, Warning, Error
	}
}
