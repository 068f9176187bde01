/*
 * Describes the running app for error reports, serialized with the keys "identifier" and
 * "platform".
 */
using Newtonsoft.Json;

namespace Alsanor.Services.ErrorAnalytics.Payload.Information
{
    /// <summary>
    /// The app a report comes from.
    /// </summary>
    public class App
    {
        [JsonProperty("identifier")] public string Identifier;
        [JsonProperty("platform")] public string Platform;

        public static App Current()
        {
            // Platform is the name of Unity's RuntimePlatform value, and both fields are read anew
            // on every call.
            return new App
            {
                Identifier = UnityEngine.Application.identifier,
                Platform = UnityEngine.Application.platform.ToString()
            };
        }
    }
}
