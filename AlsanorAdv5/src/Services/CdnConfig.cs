/*
 * Maps the CDN JSON: a primary host, a fallback host, and per platform key and then per version
 * key a dictionary of manifest strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    public class CDNConfig
    {
        [JsonProperty("host")]
        public string Host;

        [JsonProperty("host2")]
        public string FallbackHost;
        
        [JsonProperty("platforms")]
        public Dictionary<string, Platform> Platforms;
        
        public class Platform
        {
            [JsonProperty("versions")]
            public Dictionary<string, CDNVersion> Versions;
        }
        
        public class CDNVersion
        {
            [JsonProperty("manifest")]
            public Dictionary<string, string> Manifests;
        }
    }
}
