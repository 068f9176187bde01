// Stands in for Unity IAP's UnityEngine.Purchasing.Extension: what a store implementation and a purchasing module are given and give back.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UnityEngine.Purchasing.Extension
{
    /// <summary>
    /// Unity IAP's IPurchasingBinder also registers extensions and configurations. This stub has
    /// only RegisterStore.
    /// </summary>
    public interface IPurchasingBinder
    {
        void RegisterStore(string name, IStore store);
    }

    public interface IPurchasingModule
    {
        void Configure(IPurchasingBinder binder);
    }

    public abstract class AbstractPurchasingModule : IPurchasingModule
    {
        protected IPurchasingBinder m_Binder;

        public void Configure(IPurchasingBinder binder)
        {
            m_Binder = binder;
            Configure();
        }

        protected void RegisterStore(string name, IStore store) => m_Binder.RegisterStore(name, store);

        public abstract void Configure();
    }

    public interface IStore
    {
        void Initialize(IStoreCallback callback);
        void RetrieveProducts(ReadOnlyCollection<ProductDefinition> products);
        void Purchase(ProductDefinition product, string developerPayload);
        void FinishTransaction(ProductDefinition product, string transactionId);
    }

    /// <summary>
    /// Unity IAP's IStoreCallback also has OnSetupFailed, through which a store reports a failed
    /// initialization. This stub has no such member.
    /// </summary>
    public interface IStoreCallback
    {
        void OnProductsRetrieved(List<ProductDescription> products);
        void OnPurchaseSucceeded(string storeSpecificId, string receipt, string transactionIdentifier);
        void OnPurchaseFailed(PurchaseFailureDescription desc);
    }

    public class ProductDescription
    {
        public ProductDescription(string id, ProductMetadata metadata, string receipt, string transactionId)
        {
            storeSpecificId = id;
            this.metadata = metadata;
            this.receipt = receipt;
            this.transactionId = transactionId;
        }

        public ProductDescription(string id, ProductMetadata metadata) : this(id, metadata, null, null) { }

        public string storeSpecificId { get; private set; }
        public ProductType type;
        public ProductMetadata metadata { get; private set; }
        public string receipt { get; private set; }
        public string transactionId { get; set; }
    }

    public class PurchaseFailureDescription
    {
        public PurchaseFailureDescription(string productId, PurchaseFailureReason reason, string message)
        {
            this.productId = productId;
            this.reason = reason;
            this.message = message;
        }

        public string productId { get; private set; }
        public PurchaseFailureReason reason { get; private set; }
        public string message { get; private set; }
    }
}
