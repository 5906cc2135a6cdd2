// Stand-in of Unity IAP (UnityEngine.Purchasing): the store. It initializes with the configured
// products, each at the placeholder price Unity's own fake store shows, and answers every purchase
// unpaid (OnPurchaseFailed).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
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

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.m_products.Count == 0)
            {
                // The listener hears the outcome before Initialize returns, unlike Unity IAP,
                // which reports success or failure later, once the store has answered.
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }

            var products = new List<Product>();
            foreach (ProductDefinition definition in builder.m_products)
            {
                products.Add(new Product(definition, new ProductMetadata("$0.01", "USD")));
            }

            var store = new StoreController(listener, new ProductCollection(products.ToArray()));
            listener.OnInitialized(store, store);
        }

        private class StoreController : IStoreController, IExtensionProvider
        {
            private readonly IStoreListener m_listener;
            private readonly ProductCollection m_products;

            public StoreController(IStoreListener listener, ProductCollection products)
            {
                m_listener = listener;
                m_products = products;
            }

            public ProductCollection products
            {
                get { return m_products; }
            }

            public void InitiatePurchase(Product product)
            {
                Debug.Log("Store: purchase of " + product.definition.storeSpecificId + " not paid");
                // The failure reaches the listener before InitiatePurchase returns, whereas Unity
                // IAP reports it only after the store has answered.
                m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            /// <summary>
            /// No extension is available on this Android store.
            /// </summary>
            public T GetExtension<T>()
            {
                return default(T);
            }
        }
    }
}
