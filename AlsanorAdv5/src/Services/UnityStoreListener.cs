using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Coroutines;
using UnityEngine.Purchasing;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The StoreListener on Unity purchasing: registers the configured products with the store,
    /// pairs the store's products with their configs and runs one purchase at a time, reporting
    /// its outcome both to the callbacks given at Init and to the caller of InitiatePurchase.
    /// </summary>
    public class UnityStoreListener : StoreListener
    {
        readonly NLog.Log Log = NLog.Log.Logger<UnityStoreListener>();

        StoreListenerState state = StoreListenerState.Uninitialized;
        IStoreController controller;
        StoreProductConfig[] configs = new StoreProductConfig[0];
        Action<StoreProduct> onPurchaseSuccess;
        Action<StoreProduct, PurchaseFailureReason> onPurchaseFailed;

        string purchaseInProgress;
        bool? purchaseResult;

        public void Init(ConfigurationBuilder builder, StoreProductConfig[] products, Action<StoreProduct> onPurchaseSuccess,
            Action<StoreProduct, PurchaseFailureReason> onPurchaseFailed)
        {
            configs = products;
            this.onPurchaseSuccess = onPurchaseSuccess;
            this.onPurchaseFailed = onPurchaseFailed;
            foreach (StoreProductConfig config in products)
            {
                builder.AddProduct(config.Id, ProductType.Consumable);
            }

            state = StoreListenerState.Initializing;
            UnityPurchasing.Initialize(this, builder);
        }

        public IEnumerable<StoreProduct> GetActiveProducts()
        {
            if (controller == null)
            {
                return Enumerable.Empty<StoreProduct>();
            }

            return configs.Select(config => new StoreProduct(config, controller.products.WithID(config.Id)))
                .Where(product => product.IsActive)
                .ToList();
        }

        /// <summary>
        /// Yields true once the store has taken the payment, false when it refused it or when no
        /// purchase can be made now (not initialised, another purchase running).
        /// </summary>
        public IEnumerator<bool> InitiatePurchase(StoreProduct storeProduct)
        {
            return Purchase(storeProduct).Cast<bool>();
        }

        IEnumerator Purchase(StoreProduct storeProduct)
        {
            if (IsNotInitialised() || purchaseInProgress != null || !storeProduct.IsAvailable)
            {
                Log.Warn("Cannot purchase {0} now", storeProduct.Config != null ? storeProduct.Config.Id : null);
                yield return false;
                yield break;
            }

            purchaseInProgress = storeProduct.Config.Id;
            purchaseResult = null;
            controller.InitiatePurchase(storeProduct.Product);
            while (purchaseResult == null && state == StoreListenerState.Initialized)
            {
                yield return null;
            }

            bool paid = purchaseResult == true;
            purchaseInProgress = null;
            purchaseResult = null;
            yield return paid;
        }

        public bool IsNotInitialised()
        {
            return state != StoreListenerState.Initialized;
        }

        public void OnInitialized(IStoreController storeController, IExtensionProvider extensions)
        {
            controller = storeController;
            state = StoreListenerState.Initialized;
            Log.Info("Store initialised with {0} products", storeController.products.all.Length);
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Log.Warn("Store initialisation failed: {0}", error);
            state = StoreListenerState.Uninitialized;
        }

        /// <summary>
        /// A paid purchase, the one just initiated or one the store still held from an earlier
        /// start; both go to the success callback, which validates the receipt.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent)
        {
            StoreProduct product = ToStoreProduct(purchaseEvent.purchasedProduct);
            if (product.Config == null)
            {
                Log.Warn("Purchase of a product without config: {0}", purchaseEvent.purchasedProduct.definition.id);
                return PurchaseProcessingResult.Complete;
            }

            onPurchaseSuccess(product);
            if (product.Config.Id == purchaseInProgress)
            {
                purchaseResult = true;
            }

            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            StoreProduct storeProduct = ToStoreProduct(product);
            Log.Info("Purchase of {0} failed: {1}", product != null ? product.definition.id : null, failureReason);
            onPurchaseFailed(storeProduct, failureReason);
            if (product == null || product.definition.id == purchaseInProgress)
            {
                purchaseResult = false;
            }
        }

        public void Dispose()
        {
            state = StoreListenerState.Disposed;
            controller = null;
        }

        StoreProduct ToStoreProduct(Product product)
        {
            StoreProductConfig config = product == null ? null : configs.FirstOrDefault(c => c.Id == product.definition.id);
            return new StoreProduct(config, product);
        }
    }
}
