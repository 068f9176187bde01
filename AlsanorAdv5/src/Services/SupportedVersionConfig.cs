/*
 * Maps the supported-versions JSON: per-platform minimum and store versions, nested under the
 * client key of the first supported_versions entry.
 */
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class SupportedVersionConfig
    {
        public class PlatformConfig
        {
            public class VersionConfig
            {
                /// <summary>
                /// Read by SupportedVersionConfigService as the force-update threshold;
                /// store_version below is its recommended-update threshold.
                /// </summary>
                [JsonProperty("min_version")] public string ForceUpdateVersion;

                [JsonProperty("store_version")] public string RecommendedUpdateVersion;
            }

            [JsonProperty("Android")] public VersionConfig AndroidVersions;

            [JsonProperty("iOS")] public VersionConfig IOSVersions;

            [JsonProperty("WebGL")] public VersionConfig WebGLVersions;

            [JsonProperty("Amazon")] public VersionConfig AmazonVersions;
        }

        class SupportedVersionConfigData
        {
            [JsonProperty("client")] public PlatformConfig Platform;
        }

        [JsonProperty("supported_versions")] SupportedVersionConfigData[] versions;

        /// <summary>
        /// Only the first array entry is used; an empty array throws IndexOutOfRangeException.
        /// </summary>
        public PlatformConfig Platform => this.versions[0].Platform;
    }
    
}
