/*
 * Holds client settings deserialized from JSON with Newtonsoft; each public field is filled from
 * the key named in its JsonProperty attribute.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
    public class ClientConfig
    {
        [JsonProperty("environment")] public string Environment;
        [JsonProperty("current_client_version")] public string ClientVersion;
        [JsonProperty("facebook_id")] public string FacebookID;
        /// <summary>
        /// A missing build_number key leaves this at 0; missing string keys leave their fields
        /// null.
        /// </summary>
        [JsonProperty("build_number")] public int BuildNumber;
        [JsonProperty("asset_resolution")] public string AssetResolution;
        [JsonProperty("asset_bundle_version")] public string AssetBundleVersion;
    }
}
