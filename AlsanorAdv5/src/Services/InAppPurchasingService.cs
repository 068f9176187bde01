/*
 * Sells store products for real money. Init registers the product configs with StoreListener and
 * hands it OnPurchaseSuccess and OnPurchaseFailed as callbacks. Buy then saves a pending purchase,
 * starts the store flow and, if the store reports payment, waits on the validation that
 * OnPurchaseSuccess started for the same product id. That validation runs as a started coroutine
 * kept in validations, and it alone saves CompletePurchaseCommand. Init must run before any Buy,
 * and Dispose ends the stored validations and the listener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Services.Payment;
using UnityEngine.Purchasing;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Buying store products with real money. A purchase is recorded as pending in the game state,
    /// paid through the store, and its receipt validated by the payment validation service; only
    /// a valid receipt completes it (CompletePurchaseCommand grants the rewards). A refused
    /// payment or an invalid receipt yields false and leaves the player's state as it was.
    /// </summary>
    public class InAppPurchasingService : IDisposable
    {
        readonly NLog.Log Log = NLog.Log.Logger<InAppPurchasingService>();

        /// <summary>
        /// Receipt validations by product id. A new successful payment for the same id replaces the
        /// entry, and entries are only removed by Dispose.
        /// </summary>
        readonly Dictionary<string, Future<bool>> validations = new Dictionary<string, Future<bool>>();

        [Inject] public StoreProductConfigService StoreProductConfigService { private get; set; }
        [Inject] public StoreListener StoreListener { private get; set; }
        [Inject] public IPaymentValidationService PaymentValidationService { private get; set; }
        [Inject] public ITrackingService TrackingService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }

        /// <summary>
        /// IsInitialised and AwaitStoreAnswer both require this flag, so before Init, or after
        /// Dispose, the service reports not initialised and the wait ends at once.
        /// </summary>
        bool initStarted;

        public void Init()
        {
            initStarted = true;
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            StoreListener.Init(builder, StoreProductConfigService.Configs.ToArray(), OnPurchaseSuccess, OnPurchaseFailed);
        }

        public bool IsInitialised()
        {
            return initStarted && !StoreListener.IsNotInitialised();
        }

        /// <summary>
        /// Waits until the store has answered Init, then yields whether the store is available;
        /// ends at once if Init never ran.
        /// </summary>
        public IEnumerator<bool> AwaitServiceInitialized()
        {
            return AwaitStoreAnswer().ContinueWith(() => IsInitialised());
        }

        IEnumerator AwaitStoreAnswer()
        {
            while (initStarted && StoreListener.IsNotInitialised())
            {
                yield return null;
            }
        }

        public OptionalResult<StoreProduct> GetStoreProduct(string productId)
        {
            // Only active products are searched; with no match, FirstOrDefault gives null and that
            // null is what OptionalResult.Create receives.
            return OptionalResult.Create(StoreListener.GetActiveProducts().FirstOrDefault(product => product.Config.Id == productId));
        }

        public List<StoreProduct> GetActiveProducts(StoreCategory category)
        {
            return StoreListener.GetActiveProducts().Where(product => product.Config.Category == category).ToList();
        }

        public IEnumerator<bool> BuyStoreProduct(StoreProduct storeProduct)
        {
            return Buy(storeProduct, new AddPendingPurchaseCommand(storeProduct));
        }

        public IEnumerator<bool> BuyLifeCycleSale(StoreProduct storeProduct, string packageId, string offerId)
        {
            // Same flow as BuyStoreProduct; the package and offer ids only go into the pending
            // purchase record.
            return Buy(storeProduct, new AddPendingPurchaseCommand(storeProduct, packageId, offerId));
        }

        IEnumerator<bool> Buy(StoreProduct storeProduct, AddPendingPurchaseCommand addPendingPurchase)
        {
            // Refuses before anything is saved: a call before Init, a null product or an inactive
            // one yields false and writes no pending purchase.
            if (!IsInitialised() || storeProduct == null || !storeProduct.IsActive)
            {
                // When the product or its config is missing, the warning logs a null id.
                Log.Warn("Store product not available: {0}", storeProduct != null && storeProduct.Config != null ? storeProduct.Config.Id : null);
                return Coroutines.Coroutines.Yield(false);
            }

            string productId = storeProduct.Config.Id;
            // The pending purchase is saved before the store is asked, so it is already in the
            // saved state when the payment and the completion happen.
            GameStateService.Save(() => InjectionService.Inject(addPendingPurchase).Execute());
            // The continuation finds a validation only if OnPurchaseSuccess stored one for this
            // product id. A refused payment or a missing entry yields false without waiting.
            return StoreListener.InitiatePurchase(storeProduct)
                .ContinueWith(paid => paid && validations.ContainsKey(productId)
                    ? validations[productId].Await()
                    : Coroutines.Coroutines.Yield(false));
        }

        void OnPurchaseSuccess(StoreProduct storeProduct)
        {
            // Started at once, so validation runs even when no Buy is waiting on it; Cast<bool>
            // lets the coroutine's last yielded bool become the future's result.
            validations[storeProduct.Config.Id] = ValidateAndComplete(storeProduct).Cast<bool>().Start();
        }

        void OnPurchaseFailed(StoreProduct storeProduct, PurchaseFailureReason reason)
        {
            // Tracking may return null default parameters; a fresh dictionary still lets the
            // failure event be sent.
            Dictionary<string, object> data = TrackingService.PaymentDefaultParameters() ?? new Dictionary<string, object>();
            data["package"] = storeProduct.Config != null ? storeProduct.Config.Id : null;
            data["reason"] = reason.ToString();
            TrackingService.Track("payment_failed", data);
        }

        IEnumerator ValidateAndComplete(StoreProduct storeProduct)
        {
            // Null until the validator answers; the success callback, onFailed or the catch below
            // sets it.
            bool? valid = null;
            Dictionary<string, object> trackingData = TrackingService.PaymentDefaultParameters() ?? new Dictionary<string, object>();
            trackingData["package"] = storeProduct.Config.Id;
            Action<Exception> onFailed = error =>
            {
                Log.Warn("Receipt validation of {0} failed: {1}", storeProduct.Config.Id, error.Message);
                valid = false;
            };
            try
            {
                PaymentValidationService.Validate(storeProduct.Product.receipt, trackingData,
                    result => valid = result == PaymentValidationResult.Success, onFailed);
            }
            catch (Exception e)
            {
                // A receipt the validator cannot read is not valid.
                onFailed(e);
            }
            // Polls once per coroutine step until one of the callbacks has set a value.
            while (valid == null)
            {
                yield return null;
            }

            if (valid.Value)
            {
                // Complete saves CompletePurchaseCommand and always returns true, so a valid
                // receipt yields true.
                valid = Complete(storeProduct);
            }
            else
            {
                Log.Warn("Receipt of {0} is not valid; the purchase stays pending", storeProduct.Config.Id);
            }

            // The last value yielded is what the future, and so Buy's caller, receives.
            yield return valid.Value;
        }

        bool Complete(StoreProduct storeProduct)
        {
            // The command is injected here, and its Execute is passed as the action that runs
            // inside Save.
            GameStateService.Save(InjectionService.Inject(new CompletePurchaseCommand(storeProduct)).Execute);
            return true;
        }

        public void Dispose()
        {
            foreach (Future<bool> validation in validations.Values)
            {
                validation.Dispose();
            }

            validations.Clear();
            // After Dispose, IsInitialised is false until Init runs again.
            initStarted = false;
            StoreListener.SafeDispose();
        }
    }
}
