// Stand-in for the Unity engine (stubs/UnityEngine): UnityEngine.Purchasing, the in-app billing. A billing stand-in:
// nothing is charged and every purchase answers unpaid (OnPurchaseFailed with PaymentDeclined), unless a test's own
// call sets StandIn.PurchasesPaid.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; this.type = type; }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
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
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public bool availableToPurchase => true;
        public string transactionID { get; internal set; }
        public string receipt { get; internal set; }
        public bool hasReceipt => receipt != null;
    }

    public class ProductCollection
    {
        internal ProductCollection(IEnumerable<Product> products) { all = products.ToArray(); }
        public Product[] all { get; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; }
    }

    public interface IExtensionProvider { }
    public interface IPurchasingModule { }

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
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type) { definitions.Add(new ProductDefinition(id, type)); return this; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) =>
            listener.OnInitialized(new Store(listener, builder.definitions.Select(d => new Product(d))), new Extensions());

        class Extensions : IExtensionProvider { }

        class Store : IStoreController
        {
            readonly IStoreListener listener;
            public Store(IStoreListener listener, IEnumerable<Product> products) { this.listener = listener; this.products = new ProductCollection(products); }
            public ProductCollection products { get; }
            public void InitiatePurchase(string productId) => InitiatePurchase(products.WithID(productId));
            public void InitiatePurchase(Product product)
            {
                if (product == null) { listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable); return; }
                if (!StandIn.PurchasesPaid) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
                product.transactionID = System.Guid.NewGuid().ToString("N");
                product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\"}";
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            public void ConfirmPendingPurchase(Product product) { }
        }
    }
}
