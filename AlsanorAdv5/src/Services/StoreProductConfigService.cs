/*
 * Keeps the store's product configs and finds one by product id.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The products of the store by product id.
    /// </summary>
    public class StoreProductConfigService
    {
        private List<StoreProductConfig> configs = new List<StoreProductConfig>();

        public void Init(List<StoreProductConfig> storeProductConfigs)
        {
            // Null entries are dropped and a null list gives an empty one, so GetConfig never
            // meets a null config.
            configs = storeProductConfigs != null ? storeProductConfigs.Where(config => config != null).ToList() : new List<StoreProductConfig>();
        }

        public IEnumerable<StoreProductConfig> Configs
        {
            get { return configs; }
        }

        public OptionalResult<StoreProductConfig> GetConfig(string productId)
        {
            // When ids are duplicated, the first config wins.
            return OptionalResult.Create(configs.FirstOrDefault(config => config.Id == productId));
        }
    }
}
