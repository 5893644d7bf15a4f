// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing stand-in that answers unpaid. Not Unity.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
    public interface IStoreExtension { }
    public interface IStoreConfiguration { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable = 0, NonConsumable = 1, Subscription = 2 }
    public enum InitializationFailureReason { PurchasingUnavailable = 0, NoProductsAvailable = 1, AppNotKnown = 2 }
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable = 0, ExistingPurchasePending = 1, ProductUnavailable = 2, SignatureInvalid = 3,
        UserCancelled = 4, PaymentDeclined = 5, DuplicateTransaction = 6, Unknown = 7
    }
    public enum PurchaseProcessingResult { Complete = 0, Pending = 1 }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId, string payload);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public interface IMicrosoftConfiguration : IStoreConfiguration
    {
        bool useMockBillingSystem { get; set; }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; }
        public ProductType type { get; }
        public override bool Equals(object obj) { return obj is ProductDefinition d && d.id == id; }
        public override int GetHashCode() { return id == null ? 0 : id.GetHashCode(); }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
        /// <summary>
        /// Always true in this stub; in Unity IAP the value comes from the product data the store
        /// returns.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }
        internal string transactionID { get; set; }
    }

    public class ProductCollection
    {
        readonly List<Product> m_Products = new List<Product>();
        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (var d in definitions) m_Products.Add(new Product(d));
        }
        public Product WithID(string id) { return m_Products.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() { return s_Instance; }
    }

    public class ConfigurationBuilder
    {
        readonly StandInStore m_Store = new StandInStore();

        ConfigurationBuilder() { }

        /// <summary>
        /// Both module arguments are ignored, and every builder gets its own new store.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public HashSet<ProductDefinition> products { get; } = new HashSet<ProductDefinition>();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            if (m_Store is T t) return t;
            throw new ArgumentException("No binding for configuration type " + typeof(T));
        }

        internal StandInStore Store { get { return m_Store; } }
    }

    // The one store: configuration, Apple extension and controller at once.
    internal sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions,
        IGooglePlayConfiguration, IMicrosoftConfiguration
    {
        internal IStoreListener m_Listener;
        ProductCollection m_Products;
        static int s_Transactions;

        public bool useMockBillingSystem { get; set; }
        /// <summary>
        /// The key is discarded here, so no receipt check can use it.
        /// </summary>
        public void SetPublicKey(string key) { }

        internal void Start(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
        {
            m_Listener = listener;
            m_Products = new ProductCollection(definitions);
        }

        public ProductCollection products { get { return m_Products; } }

        public T GetExtension<T>() where T : IStoreExtension
        {
            if (this is T t) return t;
            throw new ArgumentException("No extension of type " + typeof(T));
        }

        // Nothing was bought before, so a restore finds nothing and succeeds.
        public void RestoreTransactions(Action<bool> callback) { callback?.Invoke(true); }

        // Unpaid: the payment is declined. Paid (tests only): the listener gets the purchase with a receipt.
        public void InitiatePurchase(string productId, string payload)
        {
            var product = m_Products.WithID(productId);
            if (product == null) { m_Listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable); return; }
            if (!UnityPurchasing.s_PaidForTest) { m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
            product.transactionID = "standin-" + (++s_Transactions);
            product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID
                + "\",\"Payload\":\"" + Escape(payload ?? "") + "\"}";
            // The listener's return value is ignored, so Pending changes nothing here; in Unity
            // IAP a Pending result keeps the transaction open until it is confirmed.
            m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        static string Escape(string s)
        {
            var sb = new System.Text.StringBuilder();
            foreach (char c in s)
            {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4"));
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }

    public static class UnityPurchasing
    {
        internal static bool s_PaidForTest;

        // Stand-in hook, for tests only: true makes purchases go through with a receipt.
        public static void SetPaidForTest(bool paid) { s_PaidForTest = paid; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null || builder == null) throw new ArgumentNullException(listener == null ? nameof(listener) : nameof(builder));
            // The listener is called before Initialize returns, whereas Unity IAP answers later,
            // once the store has replied.
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var store = builder.Store;
            store.Start(listener, builder.products);
            listener.OnInitialized(store, store);
        }
    }
}
