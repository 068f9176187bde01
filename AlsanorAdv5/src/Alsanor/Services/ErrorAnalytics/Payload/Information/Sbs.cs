using Newtonsoft.Json;

namespace Alsanor.Services.ErrorAnalytics.Payload.Information
{
    /// <summary>
    /// The SBS identity a report is filed under: the error analytics game id, device and user.
    /// </summary>
    public class Sbs
    {
        [JsonProperty("game_id")] public string GameId;
        [JsonProperty("device_id")] public string DeviceId;
        [JsonProperty("user_id")] public string UserId;
    }
}
