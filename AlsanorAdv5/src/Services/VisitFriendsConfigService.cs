/*
 * Exposes the visit-friends sections of the config passed to Init; reading either property before
 * Init throws NullReferenceException.
 */
namespace Alsanor.Adv5.Services
{
    public class VisitFriendsConfigService
    {
        VisitFriendsConfig config;

        public virtual ShrubGiftingConfig ShrubGiftingConfig => config.ShrubGiftingConfig;

        public virtual LoyaltyConfig LoyaltyConfig => config.LoyaltyConfig;

        public void Init(VisitFriendsConfig config)
        {
            this.config = config;
        }
    }
}
