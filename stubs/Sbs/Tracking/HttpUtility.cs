// Stands in for the SBS tracking SDK's HttpUtility (Alsanor.Services.Tracking.Tools): query-value encoding.
using System.Text;

namespace Alsanor.Services.Tracking.Tools
{
    /// <summary>
    /// Percent-encoding for query values: everything but unreserved characters (RFC 3986) is written as %XX of
    /// its UTF-8 bytes, so '+', '/' and '=' of base64 text survive the query.
    /// </summary>
    public static class HttpUtility
    {
        public static string UrlEncode(string value)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;
            var builder = new StringBuilder();
            foreach (var b in Encoding.UTF8.GetBytes(value))
            {
                char c = (char)b;
                bool unreserved = (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '~';
                if (unreserved) builder.Append(c);
                else builder.AppendFormat("%{0:X2}", b);
            }
            return builder.ToString();
        }
    }
}
