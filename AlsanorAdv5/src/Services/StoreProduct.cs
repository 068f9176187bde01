/*
 * Pairs a product's config with its Unity IAP product. It is available when both are non-null, and
 * active only when it is also enabled in config and purchasable in the store.
 */
using UnityEngine.Purchasing;

namespace Alsanor.Adv5.Services {
  public class StoreProduct {
    public StoreProduct(StoreProductConfig config, Product product) {
      this.Config = config;
      this.Product = product;
    }

    public StoreProductConfig Config { get; private set; }
    public Product Product { get; private set; }

    public bool IsAvailable {
      get { return Product != null && Config != null; }
    }

    public bool IsActive {
      get { return IsAvailable && Config.IsActive && Product.availableToPurchase; }
    }
  }
}
