// Stand-in for Unity IAP (UnityEngine.Purchasing), not the real store: Initialize hands the
// listener a controller with the products that the builder added, none owned. The store answers
// unpaid: a purchase ends in OnPurchaseFailed. Only a test's own call (the internal StoreApproves) makes
// it approve; then ProcessPurchase runs and the product has a receipt. Restoring answers false.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum FakeStoreUIMode { Default, StandardUser, DeveloperUser }
    public enum AndroidStore { GooglePlay, AmazonAppStore, NotSpecified }
    public enum FastRegisterError { Unknown }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// Every product gets these fixed values in this stub; Unity IAP fills the metadata from
        /// the store's own listing.
        /// </summary>
        public string localizedTitle = "Full version", localizedDescription = "All weapons", isoCurrencyCode = "USD", localizedPriceString = "$1.99";
        public decimal localizedPrice = 1.99m;
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Always true in this stub; in Unity IAP it reflects whether the store offered the
        /// product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get { return receipt != null; } }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> m_products = new List<Product>();
        public Product WithID(string id) { return m_products.FirstOrDefault(p => p.definition.id == id); }
        public Product[] all { get { return m_products.ToArray(); } }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product item, PurchaseFailureReason r);
    }

    public interface IStoreConfiguration { }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public class StandardPurchasingModule
    {
        public FakeStoreUIMode useFakeStoreUIMode;
        public AndroidStore androidStore { get { return AndroidStore.GooglePlay; } }
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class IDs : IEnumerable
    {
        readonly Dictionary<string, string> m_ids = new Dictionary<string, string>();
        public void Add(string id, string store) { m_ids[store] = id; }
        public IEnumerator GetEnumerator() { return m_ids.GetEnumerator(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_definitions = new List<ProductDefinition>();

        class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            /// <summary>
            /// Empty in this stub; in Unity IAP the key is kept for checking Google Play receipts.
            /// </summary>
            public void SetPublicKey(string key) { }
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public T Configure<T>() where T : IStoreConfiguration { return (T)(object)new GooglePlayConfiguration(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // The store IDs argument is ignored here; Unity IAP maps the product to each store's
            // own ID.
            m_definitions.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>The store's answer to a purchase. Unpaid unless a test sets it.</summary>
        internal static bool StoreApproves;

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal IStoreListener m_listener;
            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(Product product)
            {
                StandIn.After(2, () =>
                {
                    if (!StoreApproves)
                    {
                        Debug.Log("Store stand-in: payment declined for " + product.definition.id);
                        m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                        return;
                    }
                    product.transactionID = Guid.NewGuid().ToString("N");
                    product.receipt = "{\"Store\":\"stand-in\",\"TransactionID\":\"" + product.transactionID + "\"}";
                    // The listener's answer is dropped here; in Unity IAP a Pending answer keeps
                    // the transaction open until ConfirmPendingPurchase is called.
                    m_listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                });
            }

            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
            /// <summary>
            /// Always answers false here without asking any store, unlike Unity IAP's App Store
            /// restore.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) { callback(false); }
            public void RegisterPurchaseDeferredListener(Action<Product> callback) { }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store { m_listener = listener };
            foreach (ProductDefinition d in builder.m_definitions) store.products.m_products.Add(new Product { definition = d });
            StandIn.After(1, () => listener.OnInitialized(store, store));
        }
    }
}
