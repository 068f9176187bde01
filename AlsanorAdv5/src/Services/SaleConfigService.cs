/*
 * Holds the sale definitions and the store products they can be bought with, and reports which
 * sale is active. Init loads sales keyed by sale id, where one id may have entries for several
 * products, and resolves the active sale to its config. AttachStoreProducts later adds purchasable
 * products and releases coroutines waiting in AwaitStoreProductsAttached. Init must run before
 * those two, because it creates the completion waiter they use.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Foundation.Json;

namespace Alsanor.Adv5.Services
{
    public class SalesConfig
    {
        [Newtonsoft.Json.JsonProperty("sales")]
        public SaleConfig[] Sales;
    }

    public class SalesConfigService
    {
        protected WaitForCompletion waitForStoreProductsAttached;

        private SaleConfig activeSaleConfig;

        private readonly NLog.Log Log = NLog.Log.Logger<SalesConfigService>();

        private Dictionary<string, List<SaleConfig>> configs = new Dictionary<string, List<SaleConfig>>();

        protected List<StoreProduct> storeProducts = new List<StoreProduct>();

        public SalesConfigService()
        {
        }

        /// <summary>
        /// Initializes all raw data / configs.
        /// </summary>
        /// <param name="availableSales"></param>
        /// <param name="activeSale"></param>
        [System.Obsolete("remove with version 1.5.0")]
        public void Init(JSONNode availableSales, JSONNode activeSale)
        {
            // The JSON nodes are turned back into text and deserialized with Newtonsoft, so this
            // overload ends up in the typed Init below; the active sale sits under the "sale" key.
            availableSales = availableSales.Unwrap();
            var deserializedSales = Newtonsoft.Json.JsonConvert.DeserializeObject<SalesConfig>(availableSales.ToString());
            
            activeSale = activeSale.Unwrap();
            var deserializedActiveSale = Newtonsoft.Json.JsonConvert.DeserializeObject<ActiveSaleConfig>(activeSale["sale"].ToString());
            
            Init(deserializedSales, deserializedActiveSale);
        }

        public void Init(SalesConfig salesConfig, ActiveSaleConfig activeSale)
        {
            // Clearing first makes repeated Init calls replace the configs instead of merging them
            // with older ones.
            configs.Clear();

            foreach (var saleConfig in salesConfig.Sales)
            {
                configs.AddElementToList(saleConfig.Id, saleConfig);
            }

            if (activeSale != null && !activeSale.Undefined)
            {
                // TryGetSaleConfig sets the out value to null on a miss, so an unknown sale or
                // product leaves no active config.
                TryGetSaleConfig(activeSale.SaleId, activeSale.ProductId, out activeSaleConfig);
            }

            // A new waiter is created on each Init, so coroutines must start awaiting after Init
            // to be released by the next AttachStoreProducts.
            waitForStoreProductsAttached = new WaitForCompletion();
        }

        public bool TryGetSaleConfig(string saleId, string productId, out SaleConfig saleConfig)
        {
            saleConfig = null;

            if (configs.TryGetValue(saleId, out var configsWithSameId))
            {
                // A sale id matches only together with its product: for sale "a" listed with
                // products p1 and p2, the p2 entry comes back only when productId is p2.
                saleConfig = configsWithSameId.FirstOrDefault(e => e.ProductId == productId);
            }

            if (saleConfig == null)
            {
                Log.Warn("Could not find sale with Id '{0}' and product '{1}'", saleId, productId);
            }

            return saleConfig != null;
        }

        /// <summary>
        /// Checks if the given sale id is present in the configs
        /// </summary>
        /// <param name="saleId"></param>
        /// <returns></returns>
        public virtual bool HasSaleConfig(string saleId)
        {
            return configs.ContainsKey(saleId);
        }

        /// <summary>
        /// Attches StoreProducts to the service and starts coroutines waiting on this event.
        /// </summary>
        /// <param name="products"></param>
        public void AttachStoreProducts(IEnumerable<StoreProduct> products)
        {
            foreach (var product in products)
            {
                // Contains uses StoreProduct equality, so repeated attaches add up products
                // without duplicates.
                if (!storeProducts.Contains(product))
                {
                    storeProducts.Add(product);
                }
            }

            waitForStoreProductsAttached.Complete();
        }
        
        /// <summary>
        /// Coroutine awating fetch of StoreProductsStore
        /// </summary>
        /// <returns></returns>
        public IEnumerator AwaitStoreProductsAttached()
        {
            return waitForStoreProductsAttached.Await();
        }
        
        /// <summary>
        /// Get the active sale config
        /// </summary>
        /// <returns></returns>
        public SaleConfig GetActiveSaleConfig()
        {
            return activeSaleConfig;
        }

        /// <summary>
        /// Checks if the given productId is available
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public virtual bool HasActiveStoreProduct(string productId)
        {
            // Products are matched by their config id; before any attach the list is empty and
            // this returns false.
            return storeProducts.Any(prod => prod.Config.Id == productId);
        }

        /// <summary>
        /// Returns the store product by given id
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public StoreProduct GetStoreProduct(string productId)
        {
            return storeProducts.FirstOrDefault(prod => prod.Config.Id == productId);
        }
    }
}
