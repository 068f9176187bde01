using System.Collections.Generic;
using Newtonsoft.Json;

namespace Alsanor.Services.ErrorAnalytics.Internal
{
    /// <summary>
    /// An error as it is reported: class and message split from the log text, its stack trace
    /// and the id that ties the report to the log entry.
    /// </summary>
    public class ParsedException
    {
        [JsonProperty("error_class")] public string errorClass;
        [JsonProperty("error_message")] public string errorMessage;
        [JsonProperty("stack_trace")] public string stackTrace;
        [JsonProperty("uuid")] public string uuid;
        [JsonProperty("severity")] public ErrorAnalytics.LogSeverity severity;
        [JsonProperty("stack_trace_elements")] public List<StackTraceElement> stackTraceElements = new List<StackTraceElement>();
    }
}
