using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Alsanor.Services.ErrorAnalytics.Internal
{
    /// <summary>
    /// Splits log text into the parts of a report.
    /// </summary>
    public static class ParsingUtility
    {
        public enum ParseType
        {
            /// <summary>
            /// The engine's log trace: "Class.Method (args) (at File.cs:12)" per line.
            /// </summary>
            LogStackTrace,
            /// <summary>
            /// .NET's Exception.StackTrace: "at Class.Method(args) in File.cs:line 12" per line.
            /// </summary>
            ExceptionStackTrace
        }

        private static readonly Regex LogFrame = new Regex(@"^\s*(?<method>[^(]+?)\s*\(.*?\)(?:\s*\(at (?<file>.+?):(?<line>\d+)\))?\s*$");
        private static readonly Regex ExceptionFrame = new Regex(@"^\s*at (?<method>[^(]+?)\s*\(.*?\)(?: in (?<file>.+?):line (?<line>\d+))?\s*$");
        private static readonly Regex ExceptionHeader = new Regex(@"^(?<class>[\w.+`]+(?:Exception|Error)):\s*(?<message>.*)$", RegexOptions.Singleline);

        public static List<StackTraceElement> ParseStackTraceElements(string stackTrace, ParseType parseType)
        {
            var elements = new List<StackTraceElement>();
            if (string.IsNullOrEmpty(stackTrace))
            {
                return elements;
            }

            var pattern = parseType == ParseType.LogStackTrace ? LogFrame : ExceptionFrame;
            foreach (var line in stackTrace.Split('\n'))
            {
                var match = pattern.Match(line.TrimEnd('\r'));
                if (!match.Success)
                {
                    continue;
                }
                elements.Add(new StackTraceElement
                {
                    Method = match.Groups["method"].Value.Trim(),
                    File = match.Groups["file"].Success ? match.Groups["file"].Value : null,
                    Line = match.Groups["line"].Success ? int.Parse(match.Groups["line"].Value) : 0
                });
            }
            return elements;
        }

        /// <summary>
        /// "SomeException: message" gives the class and the message; any other text is a message
        /// of the class named after its severity.
        /// </summary>
        public static ParsedException ParseExceptionLog(string log, ErrorAnalytics.LogSeverity severity)
        {
            var text = log ?? string.Empty;
            if (text.Length > Constants.MaxParseableExceptionLogSize * 10)
            {
                text = text.Substring(0, Constants.MaxParseableExceptionLogSize * 10);
            }
            var header = ExceptionHeader.Match(text);
            return new ParsedException
            {
                errorClass = header.Success ? header.Groups["class"].Value : severity.ToString(),
                errorMessage = header.Success ? header.Groups["message"].Value : text,
                severity = severity
            };
        }
    }
}
