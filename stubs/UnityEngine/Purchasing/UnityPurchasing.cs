// Stand-in: Unity IAP (UnityEngine.Purchasing). A store that never takes money: every purchase
// fails as declined and a restore finds nothing, unless a test sets StandInStore.PayNextPurchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IPurchasingModule { }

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
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductType type { get; }
        internal ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        /// <summary>
        /// Always true here; in Unity IAP it depends on what the store reports for the product.
        /// </summary>
        public bool availableToPurchase => true;
        internal Product(ProductDefinition definition) { this.definition = definition; }
    }

    public class ProductCollection
    {
        private readonly Dictionary<string, Product> m_Products = new Dictionary<string, Product>();
        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition d in definitions) m_Products[d.id] = new Product(d);
        }
        public Product WithID(string id) => id != null && m_Products.TryGetValue(id, out Product p) ? p : null;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() => s_Instance;
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Products.RemoveAll(p => p.id == id);
            m_Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// Initialization succeeds at once with the builder's products.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore store = new StandInStore(listener, new ProductCollection(builder.m_Products));
            // Unity IAP reports the result of initialization later and can call
            // OnInitializeFailed; here OnInitialized runs before Initialize returns, and
            // OnInitializeFailed is never called.
            listener.OnInitialized(store, store);
        }
    }

    /// The store behind the controller. Test hook only: nothing in the game or the player sets
    /// PayNextPurchase; a test that sets it makes the next purchase succeed (ProcessPurchase).
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal static bool PayNextPurchase;
        private readonly IStoreListener m_Listener;
        public ProductCollection products { get; }

        internal StandInStore(IStoreListener listener, ProductCollection products)
        {
            m_Listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(Product product)
        {
            if (PayNextPurchase && product != null)
            {
                PayNextPurchase = false;
                // The returned PurchaseProcessingResult is ignored. In Unity IAP a Pending result
                // keeps the purchase open until it is confirmed; here nothing follows either way.
                m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            else
            {
                m_Listener.OnPurchaseFailed(product, product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
            }
        }

        public T GetExtension<T>() => this is T ext ? ext : default;

        /// Nothing was ever bought, so nothing is restored.
        public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(true);
    }
}
