// Stand-in for Unity IAP (UnityEngine.Purchasing): no store is reached; every purchase answers unpaid on a later frame.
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

    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class MacAppStore { public const string Name = "MacAppStore"; }
    public static class WinRT { public const string Name = "WinRT"; }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        /// <summary>
        /// Every product reports itself available here; in Unity IAP this follows the store's
        /// answer for that product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; private set; }
    }

    /// <summary>Store-specific names of a product; kept only so the builder reads as written.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly List<KeyValuePair<string, string>> ids = new List<KeyValuePair<string, string>>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) ids.Add(new KeyValuePair<string, string>(s, id)); }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return ids.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }
    public interface IStoreConfiguration { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }

    public interface IMicrosoftConfiguration : IStoreConfiguration
    {
        bool useMockBillingSystem { get; set; }
    }

    public class StandardPurchasingModule
    {
        public FakeStoreUIMode useFakeStoreUIMode { get; set; }
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();
        readonly Store store = new Store();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public T Configure<T>() where T : IStoreConfiguration { return (T)(object)store; }

        /// <summary>
        /// The store IDs are dropped, so per-store names have no effect; Unity IAP uses them to map
        /// the product to each store.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.all.Add(new Product { definition = new ProductDefinition { id = id, type = type } });
            return this;
        }

        internal Store Store { get { return store; } }
    }

    /// <summary>The one store there is: it knows the builder's products and declines every payment.</summary>
    internal class Store : IStoreController, IExtensionProvider, IAppleExtensions, IMicrosoftConfiguration
    {
        internal IStoreListener listener;
        public ProductCollection products { get; internal set; }
        public bool useMockBillingSystem { get; set; }

        public void InitiatePurchase(Product product)
        {
            Debug.Log("Purchase of " + product.definition.id + " declined: no payment can be made here");
            // No payment flow runs and ProcessPurchase is never called: the listener always gets
            // PaymentDeclined on the next frame. Unity IAP would run the store's payment flow and
            // call ProcessPurchase on success.
            Player.Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
        }

        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
        /// <summary>
        /// Restore always reports false on the next frame, and the deferred-purchase callback is
        /// never kept or called.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) { Player.Later(() => callback(false)); }
        public void RegisterPurchaseDeferredListener(Action<Product> callback) { }
    }

    public static class UnityPurchasing
    {
        /// <summary>The store's controller once initialized, so a test can look up a product to complete a purchase of its own.</summary>
        public static IStoreController controller { get; private set; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = builder.Store;
            store.listener = listener;
            store.products = builder.products;
            Player.Later(() =>
            {
                controller = store;
                listener.OnInitialized(store, store);
            });
        }

        internal static void Reset() { controller = null; }
    }
}
