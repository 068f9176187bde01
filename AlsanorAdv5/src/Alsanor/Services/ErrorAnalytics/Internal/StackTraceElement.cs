using Newtonsoft.Json;

namespace Alsanor.Services.ErrorAnalytics.Internal
{
    /// <summary>
    /// One frame of a stack trace: the method and, where the trace names them, file and line.
    /// </summary>
    public class StackTraceElement
    {
        [JsonProperty("method")] public string Method;
        [JsonProperty("file")] public string File;
        [JsonProperty("line")] public int Line;
    }
}
