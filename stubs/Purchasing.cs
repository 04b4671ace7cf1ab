// Stand-in for Unity IAP (UnityEngine.Purchasing), the billing SDK: only the members the scripts call.
// Initialisation answers the listener at once with a controller holding the products the builder added.
// Every purchase answers unpaid (OnPurchaseFailed) unless a test itself called StandInStore.PayNext for
// that product just before; prices are the strings a test set with StandInStore.SetPrice, else empty.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Each purchase runs to its end inside InitiatePurchase, which calls the listener's
    /// OnPurchaseFailed or ProcessPurchase before returning, whereas Unity IAP answers later from
    /// the store; one Store object serves as controller, extension provider and Apple extensions.
    /// </summary>
    public enum ProductType { Consumable, NonConsumable }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public enum PurchaseFailureReason { UserCancelled }

    public interface IPurchasingModule { }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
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
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // The modules are ignored in this stub, whereas in Unity IAP they choose the store
            // that the builder configures.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public readonly string id;
        public readonly ProductType type;
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class ProductMetadata
    {
        readonly string productId;
        internal ProductMetadata(string productId) { this.productId = productId; }
        public string localizedPriceString { get { return StandInStore.PriceOf(productId); } }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata(definition.id);
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> all = new List<Product>();
        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition d in definitions) all.Add(new Product(d));
        }

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore.Store(listener, new ProductCollection(builder.definitions));
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>Host side of the billing stand-in (tests only).</summary>
    public static class StandInStore
    {
        static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
        static string payNext;
        static readonly List<string> paidNonConsumables = new List<string>();

        /// <summary>Product ids of every InitiatePurchase, in order.</summary>
        public static readonly List<string> Attempts = new List<string>();
        /// <summary>Product ids that went through (ProcessPurchase was called), in order.</summary>
        public static readonly List<string> Paid = new List<string>();

        static StandInStore()
        {
            Host.OnReset += () =>
            {
                prices.Clear();
                payNext = null;
                paidNonConsumables.Clear();
                Attempts.Clear();
                Paid.Clear();
            };
        }

        /// <summary>The next InitiatePurchase goes through if it is for this product (any purchase uses it up).</summary>
        public static void PayNext(string productId) { payNext = productId; }

        /// <summary>Sets the localized price string the store reports for a product.</summary>
        public static void SetPrice(string productId, string price) { prices[productId] = price; }

        internal static string PriceOf(string productId)
        {
            string p;
            return prices.TryGetValue(productId, out p) ? p : "";
        }

        internal sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            readonly ProductCollection collection;

            internal Store(IStoreListener listener, ProductCollection collection)
            {
                this.listener = listener;
                this.collection = collection;
            }

            public ProductCollection products { get { return collection; } }

            public void InitiatePurchase(Product product)
            {
                Attempts.Add(product.definition.id);
                bool paid = payNext == product.definition.id;
                payNext = null;
                if (!paid)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                    return;
                }
                Paid.Add(product.definition.id);
                if (product.definition.type == ProductType.NonConsumable && !paidNonConsumables.Contains(product.definition.id))
                    paidNonConsumables.Add(product.definition.id);
                // The PurchaseProcessingResult returned here is ignored, so a Pending answer still
                // ends the purchase in this stub, whereas Unity IAP keeps such a purchase
                // unfinished until it is confirmed.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return this is T t ? t : default(T);
            }

            // Re-delivers the non-consumables paid so far, then reports the restore as finished.
            public void RestoreTransactions(Action<bool> callback)
            {
                foreach (string id in paidNonConsumables.ToArray())
                {
                    Product p = collection.WithID(id);
                    if (p != null) listener.ProcessPurchase(new PurchaseEventArgs(p));
                }
                // The restore never fails in this stub, so the callback always gets true, whereas
                // Unity IAP passes false when a restore fails.
                callback?.Invoke(true);
            }
        }
    }
}
