// Stands in for the SBS tracking SDK's HttpUtility (Alsanor.Services.Tracking.Tools): query-value encoding.
using System;

namespace Alsanor.Services.Tracking.Tools
{
    /// <summary>
    /// Percent-encoding for query values (Uri.EscapeDataString: all but unreserved characters), so '+', '/' and '='
    /// of base64 text survive the query.
    /// </summary>
    public static class HttpUtility
    {
        public static string UrlEncode(string value) => Uri.EscapeDataString(value ?? string.Empty);
    }
}
