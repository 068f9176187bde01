/*
 * Stores the list of video-ad entries, each an asset id and a link. Init fills the list, either
 * directly or from a JSON node. RandomVideoAd picks one entry from it.
 */
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;
using Alsanor.Adv5.Core;
using Newtonsoft.Json;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Island;
using Alsanor.Services.AssetBundleManager;

namespace Alsanor.Adv5.Services
{
    public class VideoAdConfig
    {
        [JsonProperty("id")]
        public string AssetName;
        [JsonProperty("link")]
        public string AppLink;
    }
     
   
    public class VideoAdsConfigService
    {
        private List<VideoAdConfig> configs;
        
        [Obsolete("remove with version 1.5.0")]
        public void Init(JSONNode json)
        {
            var data = json.Unwrap();
            // Takes the "fallbacks" array from the unwrapped node and deserializes it into the
            // entry list.
            var configs = JsonConvert.DeserializeObject<List<VideoAdConfig>>(data["fallbacks"].ToString());
            Init(configs);
        }
        public void Init(List<VideoAdConfig> videoAds)
        {
            configs = videoAds;   
        }

        public VideoAdConfig RandomVideoAd()
        {
            // Reads the list set by Init, so an Init overload must run first.
            return configs.GetRandom();
        }
    }
}
