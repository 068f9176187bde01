/*
 * A plain data object read with Newtonsoft.Json. Each field maps to the key named in its
 * JsonProperty attribute, so renaming a field does not affect reading, but changing a key string
 * stops the server's value from being read.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Switches the server turns features on and off with, read by FeatureSwitchesConfigService.
    /// A switch the config leaves out is off; the frame rates default to 30.
    /// </summary>
    public class FeatureSwitchesConfig
    {
        [JsonProperty("mailbox_campaigns")]
        public bool MailboxCampaignsEnabled;

        [JsonProperty("pubsub")]
        public bool PubSub;

        [JsonProperty("iso_item_effects")]
        public bool IsoItemEffects;

        /// <summary>
        /// The initializer provides the 30 for a missing key. DefaultValue only tells Newtonsoft's
        /// default-value handling which value counts as the default.
        /// </summary>
        [DefaultValue(30)]
        [JsonProperty("fps_hd")]
        public int FramesPerSecondHd = 30;

        [DefaultValue(30)]
        [JsonProperty("fps_sd")]
        public int FramesPerSecondSd = 30;

        [JsonProperty("shrub_shop_replenished_tooltip")]
        public bool IsShrubShopReplenishedTooltipEnabled;

        [JsonProperty("shrub_loyalty_card")]
        public bool IsShrubLoyaltyCardEnabled;

        [JsonProperty("consent_check")]
        public bool IsConsentCheckEnabled;

        [JsonProperty("island_map")]
        public bool IsIslandMapEnabled;

        [JsonProperty("aviary")]
        public bool IsAviaryEnabled;

        [JsonProperty("dev_logging")]
        public bool IsDevLoggingEnabled;

        [JsonProperty("asset_bundle_timeouts")]
        public bool IsUsingAssetBundleTimeouts;

        [JsonProperty("new_hard_reload")]
        public bool IsUsingNewHardReload;

        [JsonProperty("multiple_popup_fix")]
        public bool IsMultiplePopupFixEnabled;

        [JsonProperty("legacy_flower_calculation")]
        public bool IsUsingLegacyFlowerCalculation;
    }
}
