// Stand-in for the UnityEngine.Purchasing billing plug-in. It answers unpaid: initialisation succeeds with the
// products the builder names, and every purchase ends in OnPurchaseFailed. It never credits anything.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable = 0, NonConsumable = 1 }
    public enum InitializationFailureReason { }
    public enum PurchaseFailureReason { PurchasingUnavailable = 0 }
    public enum PurchaseProcessingResult { Complete = 0 }

    public interface IPurchasingModule { }
    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
        public ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; this.type = type; }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public ProductMetadata(decimal localizedPrice, string isoCurrencyCode) { this.localizedPrice = localizedPrice; this.isoCurrencyCode = isoCurrencyCode; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public string receipt { get; private set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
        public Product(ProductDefinition definition, ProductMetadata metadata, string receipt)
        {
            this.definition = definition; this.metadata = metadata; this.receipt = receipt; availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        public readonly Product[] all;
        public ProductCollection(IEnumerable<Product> products) { all = products.ToArray(); }
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        /// <summary>
        /// The modules passed in are ignored here; the real builder uses them to choose the store.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new ProductDefinition(id, type)); return this; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Every product gets price 0, currency "USD" and no receipt here, while the real
            // plug-in fills this metadata in from the store's answer.
            var store = new UnpaidStore(listener, builder.products.Select(d => new Product(d, new ProductMetadata(0m, "USD"), null)));
            // OnInitialized runs inside Initialize, before it returns; the real plug-in reports
            // initialisation later, once the store has answered.
            listener.OnInitialized(store, store);
        }

        // A store with no payment behind it: every purchase fails.
        class UnpaidStore : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; private set; }
            public UnpaidStore(IStoreListener listener, IEnumerable<Product> all) { this.listener = listener; products = new ProductCollection(all); }
            public void InitiatePurchase(Product product) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable); }
        }
    }
}
