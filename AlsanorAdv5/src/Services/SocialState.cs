using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Saved social state: Facebook connect, Google Play Games sign-in and the Alsanor network
    /// offer. A missing part loads as a new one.
    /// </summary>
    public class SocialState
    {
        [JsonProperty("facebook")]
        private FacebookState facebookState = new FacebookState();

        [JsonProperty("gpg")]
        private GooglePlayGamesState googlePlayGamesState = new GooglePlayGamesState();

        [JsonProperty("network")]
        private AlsanorNetworkState alsanorNetworkState = new AlsanorNetworkState();

        [JsonIgnore]
        public FacebookState FacebookState
        {
            get { return facebookState ?? (facebookState = new FacebookState()); }
        }

        [JsonIgnore]
        public GooglePlayGamesState GooglePlayGamesState
        {
            get { return googlePlayGamesState ?? (googlePlayGamesState = new GooglePlayGamesState()); }
        }

        [JsonIgnore]
        public AlsanorNetworkState AlsanorNetworkState
        {
            get { return alsanorNetworkState ?? (alsanorNetworkState = new AlsanorNetworkState()); }
        }
    }
}
