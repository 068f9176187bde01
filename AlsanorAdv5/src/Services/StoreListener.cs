/*
 * Extends Unity IAP's IStoreListener. Init takes the configuration builder, product configs, a
 * success callback and a failure callback with a PurchaseFailureReason. The listener lists active
 * products, starts a purchase as an iterator yielding a bool, and reports whether it is not yet
 * initialised.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace Alsanor.Adv5.Services
{
    public interface StoreListener : IStoreListener, IDisposable
    {
        void Init(ConfigurationBuilder configs, StoreProductConfig[] products, Action<StoreProduct> onPurchaseSuccess,
            Action<StoreProduct, PurchaseFailureReason> onPurchaseFailed);

        IEnumerable<StoreProduct> GetActiveProducts();

        IEnumerator<bool> InitiatePurchase(StoreProduct storeProduct);

        bool IsNotInitialised();
    }
}
