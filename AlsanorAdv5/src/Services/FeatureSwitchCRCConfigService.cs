/*
 * Stores a feature switch config and reports its flag. The JSONNode overload converts the node
 * back to text, deserializes it with Newtonsoft and passes the result to the typed Init.
 */
namespace Alsanor.Adv5.Services
{
    using Newtonsoft.Json;
    using Alsanor.Foundation.Json;

    public class FeatureSwitchCRCConfigService
    {
        private FeatureSwitchCRCConfig config;

        [System.Obsolete("remove with version 1.5.0")]
        public void Init(JSONNode json)
        {
            var featureSwitchCRC = JsonConvert.DeserializeObject<FeatureSwitchCRCConfig>(json.ToString());
            this.Init(featureSwitchCRC);
        }

        public void Init(FeatureSwitchCRCConfig config)
        {
            this.config = config;
        }

        /// <summary>
        /// Init must run before this call, because it reads the stored config directly.
        /// </summary>
        public bool IsEnabled() => config.IsEnabled;
    }
}
