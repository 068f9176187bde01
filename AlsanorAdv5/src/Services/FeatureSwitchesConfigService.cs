/*
 * Holds one FeatureSwitchesConfig handed in through Init and exposes each of its switches and
 * frame-rate values through a read-only accessor. Init must run before the accessors are used,
 * since most of them read the stored config directly and would throw on null.
 */
namespace Alsanor.Adv5.Services
{
    public class FeatureSwitchesConfigService
    {
        /// <summary>
        /// Stays null until Init runs; most accessors below dereference it without checking.
        /// </summary>
        private FeatureSwitchesConfig config;
        
        /// <summary>
        /// Replaces the stored config on every call, so later reads reflect the newest config;
        /// passing null puts most accessors back into the throwing state.
        /// </summary>
        public void Init(FeatureSwitchesConfig config) {
            this.config = config;
        }

        /// <summary>
        /// Reads the field on each call rather than caching it, so results follow whatever config
        /// Init last stored.
        /// </summary>
        public bool AreMailboxCampaignsEnabled() => config.MailboxCampaignsEnabled;

        /// <summary>
        /// The older name of AreMailboxCampaignsEnabled.
        /// </summary>
        public bool AreMailboxCampaignsActive() => AreMailboxCampaignsEnabled();

        public bool IsPubSubEnabled() => config.PubSub;

        public bool AreIsoItemEffectsEnabled() => config.IsoItemEffects;

        /// <summary>
        /// Returns the stored value as is, with no clamping or check for zero or negative rates.
        /// </summary>
        public int TargetFrameRateHd() => config.FramesPerSecondHd;

        public int TargetFrameRateSd() => config.FramesPerSecondSd;

        public bool IsShrubShopReplenishedTooltipEnabled() => config.IsShrubShopReplenishedTooltipEnabled;
        
        public bool IsShrubLoyaltyCardEnabled() => config.IsShrubLoyaltyCardEnabled;
        
        public bool IsConsentCheckEnabled() => config.IsConsentCheckEnabled;

        public bool IsIslandMapEnabled() => config.IsIslandMapEnabled;
        
        public bool IsAviaryEnabled() => config.IsAviaryEnabled;

        public bool IsDevLoggingEnabled() => config.IsDevLoggingEnabled;

        public bool IsUsingAssetBundleTimeouts() => config.IsUsingAssetBundleTimeouts;

        /// <summary>
        /// Only this accessor and IsMultiplePopupFixEnabled tolerate a missing config, returning
        /// false.
        /// </summary>
        public bool IsUsingNewHardReload() => config == null ? false : config.IsUsingNewHardReload;

        public bool IsMultiplePopupFixEnabled() => config == null ? false : config.IsMultiplePopupFixEnabled;

        /// <summary>
        /// Passes the IsUsingLegacyFlowerCalculation field through unchanged.
        /// </summary>
        public bool ShouldUseLegacyFlowerCalculation() => config.IsUsingLegacyFlowerCalculation;
    }
}
