using System.Collections.Generic;
using System.Linq;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Where the asset bundles are: the CDN hosts (main and fallback) and, per platform and asset
    /// bundle version, the manifest of each variant ("hd", "sd").
    /// </summary>
    public class CDNConfigService
    {
        private CDNConfig config = new CDNConfig();

        [Inject] public ClientConfigService ClientConfigService { private get; set; }

        public void Init(CDNConfig cdnConfig)
        {
            config = cdnConfig ?? new CDNConfig();
        }

        /// <summary>
        /// "host/platform" for the main host, then the fallback host.
        /// </summary>
        public List<string> BaseUrls(string platform)
        {
            return new[] { config.Host, config.FallbackHost }
                .Where(host => !string.IsNullOrEmpty(host))
                .Select(host => host.TrimEnd('/') + "/" + platform)
                .ToList();
        }

        /// <summary>
        /// The manifest of the variant on every base url: for the client's asset bundle version
        /// when the config has it, else for every version it lists.
        /// </summary>
        public List<string> ManifestUrls(string platform, string variant)
        {
            var manifests = new List<string>();
            CDNConfig.Platform platformConfig;
            if (config.Platforms == null || !config.Platforms.TryGetValue(platform, out platformConfig) || platformConfig.Versions == null)
            {
                return manifests;
            }

            var versions = platformConfig.Versions.AsEnumerable();
            var clientVersion = ClientConfigService != null ? ClientConfigService.AssetBundleVersion : null;
            if (!string.IsNullOrEmpty(clientVersion) && platformConfig.Versions.ContainsKey(clientVersion))
            {
                versions = versions.Where(version => version.Key == clientVersion);
            }

            foreach (var version in versions.OrderBy(version => version.Key))
            {
                string manifest;
                if (version.Value != null && version.Value.Manifests != null && version.Value.Manifests.TryGetValue(variant, out manifest))
                {
                    manifests.Add(manifest);
                }
            }

            return BaseUrls(platform)
                .SelectMany(baseUrl => manifests.Select(manifest => baseUrl + "/manifests/" + manifest))
                .ToList();
        }
    }
}
