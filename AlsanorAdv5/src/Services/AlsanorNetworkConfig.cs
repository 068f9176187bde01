/*
 * Fetches a per-platform JSON promotion config, adds the device ad id to its button link, then
 * downloads its three images as sprites, all as chained coroutines. LoadConfig drives the chain:
 * download the text, deserialize and store it in Config, run LoadAssets, then yield Config.
 * LoadAssets reads the stored Config and writes the sprites back into that same object. A
 * successful load is cached, while a failure stores None, so the next call tries again.
 */
using UnityEngine;
using NLog;
using Newtonsoft.Json;
using System.Collections.Generic;
using Alsanor.Coroutines;
using Alsanor.Services.AssetBundleManager;
using Alsanor.Foundation.Json;
using Alsanor.Adv5.Core;
using JsonIgnore = Newtonsoft.Json.JsonIgnoreAttribute;
using Alsanor.Services.Tracking.Parameters;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Deserialized from the downloaded JSON, the three Sprite fields are skipped by the serializer
    /// and filled afterwards from the matching image URLs.
    /// </summary>
    public class AlsanorNetworkConfig
    {
        [JsonProperty("icon")]
        public string IconImageUrl;

        [JsonProperty("banner")]
        public string BannerImageUrl;

        [JsonProperty("logo")]
        public string LogoImageUrl;

        [JsonProperty("url")]
        public string ButtonUrl;

        [JsonProperty("loca_button")]
        public string ButtonLocalisationKey;

        [JsonIgnore]
        public Sprite Icon;

        [JsonIgnore]
        public Sprite Banner;

        [JsonIgnore]
        public Sprite Logo;
    }

    public class AlsanorNetworkConfigService
    {
        private readonly Log Log = Log.Logger<AlsanorNetworkConfigService>();

        public OptionalResult<AlsanorNetworkConfig> Config { get; private set; }

        public IEnumerator<OptionalResult<AlsanorNetworkConfig>> LoadConfig()
        {
            // Only a loaded config skips the download, and a None left by an earlier failure leads
            // to a fresh attempt.
            if (Config.HasValue)
            {
                return Alsanor.Coroutines.Coroutines.Yield(Config);
            }

            var jsonUrl = $"https://cdn.example/cdn-adv5/external/alsanor_network/configs/{PlatformUtil.CurrentPlatform()}.json";

            return DownloadHelper.DownloadText(jsonUrl, null, 0)
                .ContinueWith(
                    json =>
                    {
                        var config = JSON.Deserialize<AlsanorNetworkConfig>(json);
                        // The id is appended with '&', so a URL such as 'x?a=1' becomes
                        // 'x?a=1&adid=<id>'.
                        config.ButtonUrl = $"{config.ButtonUrl}&adid={AdId()}";
                        // This must be stored before LoadAssets runs, because LoadAssets reads
                        // this.Config instead of taking the config as an argument.
                        this.Config = OptionalResult.Create(config);
                    })
                .ContinueWith(() => LoadAssets())
                .ContinueWith(() => Config)
                .Catch(exception =>
                {
                    // A download or parse failure ends here, where the config is cleared and None
                    // is yielded in place of the exception.
                    Log.Warn(exception.Message);
                    this.Config = OptionalResult<AlsanorNetworkConfig>.None;
                    return this.Config;
                });
        }

        private IEnumerator<bool> LoadAssets()
        {
            var optionalConfig = this.Config;

            if (optionalConfig.HasNothing)
            {
                return Alsanor.Coroutines.Coroutines.Yield(false);
            }

            var config = this.Config.Value;

            // The images load in order: icon, banner, then logo. A failed image leaves its sprite
            // null without stopping the chain, and an exception only makes the result false,
            // leaving Config set.
            return StartDownload(config.IconImageUrl).ContinueWith(sprite => config.Icon = sprite)
                .ContinueWith(() => StartDownload(config.BannerImageUrl)).ContinueWith(sprite => config.Banner = sprite)
                .ContinueWith(() => StartDownload(config.LogoImageUrl)).ContinueWith(sprite => config.Logo = sprite)
                .ContinueWith(() => true)
                .Catch(exception => false);
        }

        private IEnumerator<Sprite> StartDownload(string url)
        {
            var request = new WWW(url);

            return request.ContinueWith(
                () =>
                {
                    // A non-empty error gives a null sprite, and the request is disposed only
                    // after its texture has been read.
                    var sprite = !string.IsNullOrEmpty(request.error) ? null : CreateSprite(request.texture);
                    request.SafeDispose();
                    return sprite;
                });
        }

        private Sprite CreateSprite(Texture2D texture)
        {
            // The rect covers the whole texture, and Vector2.zero puts the pivot at the
            // bottom-left corner.
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
        }

        private string AdId()
        {
            return AndroidAdId.adId;
        }
    }
}
