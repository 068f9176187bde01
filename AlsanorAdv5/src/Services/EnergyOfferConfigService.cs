using System.Collections.Generic;
using System.Linq;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The energy offers (refills and energy extensions) by product id.
    /// </summary>
    public class EnergyOfferConfigService
    {
        private List<EnergyOfferConfig> configs = new List<EnergyOfferConfig>();

        public void Init(List<EnergyOfferConfig> energyOfferConfigs)
        {
            configs = energyOfferConfigs != null ? energyOfferConfigs.Where(config => config != null).ToList() : new List<EnergyOfferConfig>();
        }

        /// <summary>
        /// Null for an unknown id.
        /// </summary>
        public EnergyOfferConfig GetConfig(string id)
        {
            return configs.FirstOrDefault(config => config.Id == id);
        }

        /// <summary>
        /// The refill offers, without the energy extensions.
        /// </summary>
        public List<EnergyOfferConfig> GetRefillConfigs()
        {
            return configs.Where(config => !config.IsEnergyExtension()).ToList();
        }
    }
}
