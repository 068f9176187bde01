// Stands in for Unity IAP's UnityEngine.Purchasing: the products the game configures (ConfigurationBuilder), UnityPurchasing.Initialize
// calling back the store listener with a controller that holds them, and purchases answered through the registered store; the
// stand-in store (StandardPurchasingModule) declines every payment unless a test sets UnityPurchasing.PayForTests.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable = 0, NonConsumable = 1, Subscription = 2 }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseProcessingResult { Complete, Pending }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }

        public ProductMetadata() : this("", "", "", "", 0m) { }

        public string localizedPriceString { get; internal set; }
        public string localizedTitle { get; internal set; }
        public string localizedDescription { get; internal set; }
        public string isoCurrencyCode { get; internal set; }
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) => this.definition = definition;

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; internal set; } = new ProductMetadata();
        public bool availableToPurchase { get; internal set; }
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        readonly Product[] products;

        internal ProductCollection(IEnumerable<Product> products) => this.products = products.ToArray();

        public Product[] all => products;
        public HashSet<Product> set => new HashSet<Product>(products);
        public Product WithID(string id) => products.FirstOrDefault(p => p.definition.id == id);
        public Product WithStoreSpecificID(string id) => products.FirstOrDefault(p => p.definition.storeSpecificId == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) => this.purchasedProduct = purchasedProduct;

        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    /// <summary>
    /// Unity IAP's IStoreController also has ConfirmPendingPurchase. This stub has no such member,
    /// so a purchase the listener answers with Pending is never finished.
    /// </summary>
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    /// <summary>
    /// Empty in this stub. Unity IAP's IExtensionProvider has GetExtension&lt;T&gt;() for
    /// store-specific extensions.
    /// </summary>
    public interface IExtensionProvider
    {
    }

    public class ConfigurationBuilder : IPurchasingBinder
    {
        readonly HashSet<ProductDefinition> m_Products = new HashSet<ProductDefinition>();
        internal IStore store;

        ConfigurationBuilder() { }

        // Configures the modules at once: the last store registered is the one used.
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            var builder = new ConfigurationBuilder();
            first.Configure(builder);
            foreach (var module in rest) module.Configure(builder);
            return builder;
        }

        /// <summary>
        /// The name is ignored in this stub, and each call replaces the stored store. Unity IAP
        /// keeps the registered name.
        /// </summary>
        void IPurchasingBinder.RegisterStore(string name, IStore store)
        {
            this.store = store;
        }

        public HashSet<ProductDefinition> products => m_Products;

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Products.RemoveWhere(p => p.id == id);
            m_Products.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public class StandardPurchasingModule : AbstractPurchasingModule
    {
        StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();

        public override void Configure() => RegisterStore(StandInStore.Name, new StandInStore());
    }

    public static class UnityPurchasing
    {
        // Stand-in only: when a test sets it, the stand-in store takes payments; off, it declines every one.
        public static bool PayForTests { get; set; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = builder.store ?? new StandInStore();
            var manager = new PurchasingManager(listener, store, builder.products);
            store.Initialize(manager);
            store.RetrieveProducts(new ReadOnlyCollection<ProductDefinition>(builder.products.ToList()));
        }

        // Runs the action at the start of the next frame, as the store's answers arrive.
        internal static void Later(Action action) => Engine.pending.Add(() => { action(); return true; });
    }
}
