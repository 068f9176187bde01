// Stands in for Unity IAP's purchasing manager: the controller the store listener gets; it passes purchases to the store and the
// store's answers (products, payments, failures) back to the listener.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    internal class PurchasingManager : IStoreController, IExtensionProvider, IStoreCallback
    {
        readonly IStoreListener listener;
        readonly IStore store;
        readonly ProductCollection collection;
        bool initialized;
        Product inProgress;

        internal PurchasingManager(IStoreListener listener, IStore store, IEnumerable<ProductDefinition> definitions)
        {
            this.listener = listener;
            this.store = store;
            collection = new ProductCollection(definitions.Select(d => new Product(d)));
        }

        public ProductCollection products => collection;

        public void InitiatePurchase(Product product) => InitiatePurchase(product, "");

        public void InitiatePurchase(Product product, string payload)
        {
            if (product == null)
            {
                Debug.LogWarning("Trying to purchase an unknown product");
                return;
            }
            if (!product.availableToPurchase)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (inProgress != null)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending);
                return;
            }
            inProgress = product;
            store.Purchase(product.definition, payload);
        }

        public void OnProductsRetrieved(List<ProductDescription> descriptions)
        {
            var unprocessed = new List<Product>();
            foreach (var description in descriptions)
            {
                var product = collection.WithStoreSpecificID(description.storeSpecificId);
                if (product == null) continue;
                product.metadata = description.metadata;
                product.availableToPurchase = true;
                if (!string.IsNullOrEmpty(description.receipt))
                {
                    product.receipt = UnifiedReceipt(description.receipt, description.transactionId);
                    product.transactionID = description.transactionId;
                    unprocessed.Add(product);
                }
            }
            if (!initialized)
            {
                initialized = true;
                if (!collection.all.Any(p => p.availableToPurchase))
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                listener.OnInitialized(this, this);
            }
            foreach (var product in unprocessed) Process(product);
        }

        public void OnPurchaseSucceeded(string storeSpecificId, string receipt, string transactionIdentifier)
        {
            var product = collection.WithStoreSpecificID(storeSpecificId);
            if (product == null)
            {
                Debug.LogWarning("Purchase of an unknown product: " + storeSpecificId);
                return;
            }
            if (inProgress == product) inProgress = null;
            product.receipt = UnifiedReceipt(receipt, transactionIdentifier);
            product.transactionID = transactionIdentifier;
            Process(product);
        }

        public void OnPurchaseFailed(PurchaseFailureDescription description)
        {
            var product = collection.WithStoreSpecificID(description.productId) ?? inProgress;
            inProgress = null;
            listener.OnPurchaseFailed(product, description.reason);
        }

        void Process(Product product)
        {
            if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete)
                store.FinishTransaction(product.definition, product.transactionID);
        }

        // The receipt as Unity IAP gives it: the store's name, the transaction and the store's own receipt.
        string UnifiedReceipt(string payload, string transactionId)
        {
            var store = this.store is StandInStore ? StandInStore.Name : this.store.GetType().Name;
            return System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, string>
            {
                ["Store"] = store, ["TransactionID"] = transactionId ?? "", ["Payload"] = payload ?? "",
            });
        }
    }
}
