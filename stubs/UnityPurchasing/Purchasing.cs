// Stand-in for Unity IAP (package com.unity.purchasing, namespace UnityEngine.Purchasing): the types and
// members that Purchaser calls. There is no store here: initialisation succeeds with the configured
// products, none of them has a receipt, and every purchase fails, unless a test's own call
// (FakeStore.MarkBought) marked the product bought. Nothing is saved and nothing reaches a network.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }

    public enum AndroidStore { NotSpecified, GooglePlay }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum PurchaseProcessingResult { Complete, Pending }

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
        void ConfirmPendingPurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
        void RegisterPurchaseDeferredListener(Action<Product> callback);
    }

    public interface IGooglePlayConfiguration
    {
        void SetPublicKey(string key);
    }

    public class StandardPurchasingModule
    {
        // No Android store is selected on this machine.
        public AndroidStore androidStore { get { return AndroidStore.NotSpecified; } }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder : IGooglePlayConfiguration
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        // The builder keeps the store settings itself; a configuration it does not hold is null.
        public T Configure<T>()
        {
            return this is T t ? t : default(T);
        }

        // No receipt is checked against a store here, so the key is not needed.
        public void SetPublicKey(string key)
        {
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Initialises at once: the listener gets a store holding the configured products.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            FakeStore store = new FakeStore(listener, builder.products);
            listener.OnInitialized(store, store);
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        // No price list comes with the game, so no price is known.
        public string localizedPriceString { get { return string.Empty; } }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get { return transactionID != null; } }
        public string transactionID { get { return FakeStore.TransactionOf(definition.id); } }
        public string receipt
        {
            get { return hasReceipt ? "{\"Store\":\"local\",\"TransactionID\":\"" + transactionID + "\"}" : null; }
        }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            this.metadata = new ProductMetadata();
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; private set; }

        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product WithID(string id)
        {
            return Array.Find(all, p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    /// <summary>
    /// The store that UnityPurchasing.Initialize hands to the listener. Products are unpaid: a purchase
    /// fails with PaymentDeclined. Only MarkBought, called by a test itself, gives a product a receipt,
    /// after which a purchase of it goes through ProcessPurchase. Kept in memory only.
    /// </summary>
    public class FakeStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private static readonly Dictionary<string, string> bought = new Dictionary<string, string>();

        private readonly IStoreListener listener;

        public ProductCollection products { get; private set; }

        internal FakeStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            this.products = new ProductCollection(definitions.ConvertAll(d => new Product(d)).ToArray());
        }

        /// <summary>
        /// For tests only: the test's own call marks a product bought in this process. Nothing in the
        /// game, the host or the data calls it; internal, so the console's `call` (public members only) can't reach it.
        /// </summary>
        internal static void MarkBought(string productId)
        {
            if (!bought.ContainsKey(productId))
                bought[productId] = Guid.NewGuid().ToString("N");
        }

        internal static string TransactionOf(string productId)
        {
            string transaction;
            return bought.TryGetValue(productId, out transaction) ? transaction : null;
        }

        public void InitiatePurchase(Product product)
        {
            if (product.hasReceipt)
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            else
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        // Nothing is left pending here, so there is nothing to confirm.
        public void ConfirmPendingPurchase(Product product)
        {
        }

        public T GetExtension<T>()
        {
            return this is T t ? t : default(T);
        }

        // Restoring hands every product that has a receipt to the listener again, then reports success.
        public void RestoreTransactions(Action<bool> callback)
        {
            foreach (Product product in products.all)
                if (product.hasReceipt)
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
            callback(true);
        }

        // No purchase is ever deferred here, so the listener is never called.
        public void RegisterPurchaseDeferredListener(Action<Product> callback)
        {
        }
    }
}
