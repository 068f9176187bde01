/*
 * Holds landing-page settings read from snake_case JSON keys through Newtonsoft.Json attributes.
 * Each string field starts empty rather than null, so a key missing from the JSON leaves an empty
 * string.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class LandingPageConfig
    {
        [JsonProperty("user_id")] public string UserId = string.Empty;

        [JsonProperty("access_token")] public string AccessToken = string.Empty;

        [JsonProperty("host")] public string Host = string.Empty;

        [JsonProperty("fbpay_host")] public string FacebookPaymentHost = string.Empty;

        [JsonProperty("locale")] public string Locale = string.Empty;

        [JsonProperty("user_currency")] public string UserCurrency = string.Empty;

        /// <summary>
        /// Stays false when the key is absent.
        /// </summary>
        [JsonProperty("video_enabled")] public bool IsVideoPlayerEnabled;
    }
}
