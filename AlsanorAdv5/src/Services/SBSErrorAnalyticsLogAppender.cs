/*
 * Forwards Warn and Error log entries to the error analytics reporter, along with a stack trace
 * captured at the logging call. Every other level is dropped.
 */
namespace Alsanor.Adv5.Services
{
	using System.Diagnostics;
	using NLog;
	using Alsanor.Services.ErrorAnalytics;

	public class SBSErrorAnalyticsLogAppender
	{
		const int StackFramesExcludingLoggingNoise = 6;

		public void Send(Logger logger, LogLevel logLevel, string message)
		{
			switch (logLevel)
			{
				case LogLevel.Warn:
					Log(ErrorAnalytics.LogSeverity.Warning, message);
					break;
				case LogLevel.Error:
					Log(ErrorAnalytics.LogSeverity.Error, message);
					break;
				case LogLevel.Off:
				case LogLevel.Full:
				case LogLevel.Info:
				case LogLevel.Debug:
				case LogLevel.Assert:
				default:
					break;
			}
		}

		void Log(ErrorAnalytics.LogSeverity severity, string message)
		{
			// Skips the innermost StackFramesExcludingLoggingNoise frames. Passing true asks for
			// file and line data where symbols exist.
			var stackTrace = new StackTrace(StackFramesExcludingLoggingNoise, true).ToString();
			SBSErrorReporter.Log(severity, message, stackTrace);
		}
	}
}
