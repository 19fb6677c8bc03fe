// Stand-in for Unity IAP (UnityEngine.Purchasing): initialises with the products it is given and answers every purchase unpaid (failed), unless a test sets UnityPurchasing.StandInPaysPurchases.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable = 0,
        NonConsumable = 1,
        Subscription = 2,
    }

    public enum FakeStoreUIMode
    {
        Default = 0,
        StandardUser = 1,
        DeveloperUser = 2,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable = 0,
        NoProductsAvailable = 1,
        AppNotKnown = 2,
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable = 0,
        ExistingPurchasePending = 1,
        ProductUnavailable = 2,
        SignatureInvalid = 3,
        UserCancelled = 4,
        PaymentDeclined = 5,
        DuplicateTransaction = 6,
        Unknown = 7,
    }

    public enum PurchaseProcessingResult
    {
        Complete = 0,
        Pending = 1,
    }

    public interface IPurchasingModule
    {
    }

    public abstract class AbstractPurchasingModule : IPurchasingModule
    {
    }

    public class StandardPurchasingModule : AbstractPurchasingModule
    {
        private StandardPurchasingModule() { }

        /// <summary>
        /// This gives a new module on each call, while Unity returns one shared instance.
        /// </summary>
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }

        public FakeStoreUIMode useFakeStoreUIMode { get; set; }
    }

    public interface IStoreConfiguration
    {
    }

    public interface IMicrosoftConfiguration : IStoreConfiguration
    {
        bool useMockBillingSystem { get; set; }
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> m_Dic = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores) m_Dic[store] = id;
        }

        internal string Find(string store) { return m_Dic.TryGetValue(store, out var id) ? id : null; }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_Dic.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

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
        public string localizedPriceString { get; internal set; } = "";
        public string localizedTitle { get; internal set; } = "";
        public string localizedDescription { get; internal set; } = "";
        public string isoCurrencyCode { get; internal set; } = "";
        public decimal localizedPrice { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            // The price every product has in Unity IAP's fake store.
            metadata = new ProductMetadata { localizedTitle = definition.id, localizedPriceString = "$0.01", isoCurrencyCode = "USD", localizedPrice = 0.01m };
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get { return true; } }
        /// <summary>
        /// These are fixed at false and null even after a paid purchase, while in Unity a purchased
        /// product has a receipt.
        /// </summary>
        public bool hasReceipt { get { return false; } }
        public string receipt { get { return null; } }
        public string transactionID { get { return null; } }
    }

    public class ProductCollection
    {
        private readonly List<Product> m_Products;

        internal ProductCollection(IEnumerable<Product> products) { m_Products = products.ToList(); }

        public Product[] all { get { return m_Products.ToArray(); } }

        public Product WithID(string id) { return m_Products.FirstOrDefault(p => p.definition.id == id); }

        public Product WithStoreSpecificID(string id) { return m_Products.FirstOrDefault(p => p.definition.storeSpecificId == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class ConfigurationBuilder
    {
        private readonly MicrosoftConfiguration m_Microsoft = new MicrosoftConfiguration();
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        private ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            if (m_Microsoft is T t) return t;
            throw new ArgumentException("No store configuration of type " + typeof(T).Name);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return AddProduct(id, type, null);
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Only the GooglePlay entry of storeIDs is used, while Unity picks the ID for the
            // store it runs on.
            var storeId = storeIDs?.Find("GooglePlay") ?? id;
            m_Products.RemoveAll(p => p.id == id);
            m_Products.Add(new ProductDefinition(id, storeId, type));
            return this;
        }

        /// <summary>
        /// Takes a product-type value of another enum with the same names (Consumable, NonConsumable,
        /// Subscription), as the project's IAPManager passes its own ProductType here.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, Enum type, IDs storeIDs)
        {
            return AddProduct(id, (ProductType)Enum.Parse(typeof(ProductType), type.ToString()), storeIDs);
        }

        private sealed class MicrosoftConfiguration : IMicrosoftConfiguration
        {
            public bool useMockBillingSystem { get; set; }
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Off by default: every purchase fails with PaymentDeclined. Only a test's own code may turn it
        /// on, to have purchases go through ProcessPurchase as paid. Reset by EngineLoop.Reset.
        /// </summary>
        public static bool StandInPaysPurchases { get; set; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var controller = new StoreController(listener, builder.m_Products.Select(d => new Product(d)));
            // OnInitialized is called at once, before Initialize returns, even with no products.
            // Unity initialises asynchronously and reports OnInitializeFailed when no product is
            // available.
            listener.OnInitialized(controller, controller);
        }

        private sealed class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener m_Listener;

            public StoreController(IStoreListener listener, IEnumerable<Product> products)
            {
                m_Listener = listener;
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                if (product == null) return;
                EngineLoop.QueueNextFrame(() =>
                {
                    // The result of ProcessPurchase is ignored and ConfirmPendingPurchase does
                    // nothing. So a Pending result is never redelivered, as Unity IAP does on the
                    // next initialisation.
                    if (StandInPaysPurchases) m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
                    else m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                });
            }

            public void InitiatePurchase(string productId)
            {
                var p = products.WithID(productId);
                if (p != null) InitiatePurchase(p);
            }

            public void ConfirmPendingPurchase(Product product) { }

            public T GetExtension<T>() where T : IStoreExtension
            {
                if (this is T t) return t;
                return default(T);
            }

            /// <summary>
            /// This calls back true at once without replaying any purchase. Unity asks the App
            /// Store and sends restored purchases through ProcessPurchase first.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) { callback?.Invoke(true); }
        }
    }
}
