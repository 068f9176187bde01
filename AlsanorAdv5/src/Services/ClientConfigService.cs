using System;
using Newtonsoft.Json;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The build's own settings, shipped as the text asset Resources/client_config (a
    /// ClientConfig in JSON): version, build number, environment and asset resolution. Without
    /// the asset every setting keeps its default.
    /// </summary>
    public class ClientConfigService
    {
        public const string ResourcePath = "client_config";
        public const string DefaultAssetResolution = "hd";

        private readonly NLog.Log Log = NLog.Log.Logger<ClientConfigService>();
        private ClientConfig config = new ClientConfig();

        public void Init()
        {
            var asset = Resources.Load<TextAsset>(ResourcePath);
            if (asset == null)
            {
                Log.Warn("no {0} in the resources, the client config keeps its defaults", ResourcePath);
                config = new ClientConfig();
            }
            else
            {
                config = JsonConvert.DeserializeObject<ClientConfig>(asset.text) ?? new ClientConfig();
            }

            LocalVersion = ParseVersion(config.ClientVersion);
        }

        /// <summary>
        /// The client's version ("1.4.0"); 0.0 when the config names none or an unreadable one.
        /// </summary>
        public System.Version LocalVersion { get; private set; } = new System.Version(0, 0);

        public int BuildNumber
        {
            get { return config.BuildNumber; }
        }

        public string FacebookId
        {
            get { return config.FacebookID; }
        }

        public string AssetBundleVersion
        {
            get { return config.AssetBundleVersion; }
        }

        public string AssetResolution
        {
            get { return GetClientAssetResolution(); }
        }

        /// <summary>
        /// "hd" or "sd" in lower case; "hd" when the config names none.
        /// </summary>
        public string GetClientAssetResolution()
        {
            return string.IsNullOrEmpty(config.AssetResolution) ? DefaultAssetResolution : config.AssetResolution.ToLowerInvariant();
        }

        /// <summary>
        /// The version the server's config is made for: the client's version.
        /// </summary>
        public string GetConfigVersion()
        {
            return string.IsNullOrEmpty(config.ClientVersion) ? LocalVersion.ToString() : config.ClientVersion;
        }

        private static System.Version ParseVersion(string version)
        {
            System.Version parsed;
            return !string.IsNullOrEmpty(version) && System.Version.TryParse(version.Trim(), out parsed) ? parsed : new System.Version(0, 0);
        }
    }
}
