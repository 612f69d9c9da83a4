// Stand-in for Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Security) and its generated GooglePlayTangle/AppleTangle: a store with no payment here; it declines purchases unless a test approves them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json.Nodes;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PurchasingUnavailable, PaymentDeclined }
    public enum InitializationFailureReason { }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductDefinition(string id) { this.id = id; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public string receipt { get; internal set; }
        internal Product(ProductDefinition definition) { this.definition = definition; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }
    public interface IStoreController { void InitiatePurchase(string productId); }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return _instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule first) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Only a test sets this: purchases are then paid, with a receipt of this store.</summary>
        public static bool approvePurchases = false;
        internal static readonly HashSet<string> issuedReceipts = new HashSet<string>();
        private static int _transactions;

        /// <summary>
        /// Calls OnInitialized synchronously, before returning, and never OnInitializeFailed,
        /// whereas Unity IAP initializes asynchronously and answers through the listener later.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.products);
            listener.OnInitialized(store, store);
        }

        internal static string WriteReceipt(string productId)
        {
            string receipt = new JsonObject {
                ["Store"] = "StandInStore", ["AppID"] = Application.identifier, ["ProductID"] = productId,
                ["TransactionID"] = "standin-" + (++_transactions).ToString(CultureInfo.InvariantCulture),
                ["PurchaseDate"] = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture),
            }.ToJsonString();
            issuedReceipts.Add(receipt);
            return receipt;
        }

        private class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener _listener;
            private readonly Dictionary<string, Product> _products = new Dictionary<string, Product>();

            public Store(IStoreListener listener, List<ProductDefinition> definitions)
            {
                _listener = listener;
                foreach (ProductDefinition d in definitions) _products[d.id] = new Product(d);
            }

            public void InitiatePurchase(string productId)
            {
                Product product = _products[productId];
                if (!approvePurchases)
                {
                    Debug.Log("[store] declined " + productId);
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                product.receipt = WriteReceipt(productId);
                Debug.Log("[store] approved " + productId);
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

            /// <summary>Nothing was ever paid through a real store here, so nothing comes back.</summary>
            public void RestoreTransactions(Action<bool> callback) { if (callback != null) callback(true); }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception { public IAPSecurityException(string message) : base(message) { } }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class CrossPlatformValidator
    {
        /// <summary>
        /// Ignores the Google key, Apple root certificate and bundle id that Unity's validator
        /// checks receipts against; acceptance here rests only on issuedReceipts.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }

        /// <summary>Accepts only receipts that this store wrote for this app.</summary>
        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            if (unityIAPReceipt == null || !UnityPurchasing.issuedReceipts.Contains(unityIAPReceipt)) throw new IAPSecurityException("Receipt not issued by this store");
            JsonNode r = JsonNode.Parse(unityIAPReceipt);
            return new IPurchaseReceipt[] { new Receipt {
                productID = (string)r["ProductID"], transactionID = (string)r["TransactionID"],
                purchaseDate = DateTime.Parse((string)r["PurchaseDate"], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind) } };
        }

        private class Receipt : IPurchaseReceipt
        {
            public string productID { get; set; }
            public DateTime purchaseDate { get; set; }
            public string transactionID { get; set; }
        }
    }
}

/// <summary>
/// Both tangle classes return an empty array here, while those that Unity IAP generates return the
/// app's store key data.
/// </summary>
public class GooglePlayTangle { public static byte[] Data() { return new byte[0]; } }
public class AppleTangle { public static byte[] Data() { return new byte[0]; } }
