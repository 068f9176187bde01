/*
 * Turns a log message and stack trace into a stored error report. It parses the trace and the
 * message, tags the report with a fresh id and hands the result to ErrorAnalytics.
 */
namespace Alsanor.Adv5.Services
{
	using System;
	using System.Collections.Generic;
	using Alsanor.Services.ErrorAnalytics;
	using Alsanor.Services.ErrorAnalytics.Internal;

	public static class SBSErrorReporter
	{
		internal static void Log(ErrorAnalytics.LogSeverity severity, string message, string stackTrace, Dictionary<string, object> metaData = null) {
			var parsedStackTraceElements = ParsingUtility.ParseStackTraceElements(stackTrace, ParsingUtility.ParseType.LogStackTrace);

			// Create uuid
			string uuid = Guid.NewGuid().ToString("N");

			if (metaData == null) {
				metaData = new Dictionary<string, object>();
			}
			// The id (32 hex digits, format N) is written first, so a caller's metaData entry
			// under exUUID replaces it. A null metaData is treated as empty.
			Dictionary<string, object> finalMetaData = new Dictionary<string, object>();
			finalMetaData["exUUID"] = uuid;
			foreach (var keyValuePair in metaData) {
				finalMetaData[keyValuePair.Key] = keyValuePair.Value;
			}

			ParsedException parsedException = ParsingUtility.ParseExceptionLog(message, severity);
			parsedException.stackTrace = stackTrace; // override
			parsedException.uuid = uuid;

			ErrorAnalytics.StoreAndForwardError (parsedException.errorClass, parsedException.errorMessage, stackTrace, parsedStackTraceElements, severity, finalMetaData);
		}
	}
}
