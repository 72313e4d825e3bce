// Stand-in of Unity IAP (UnityEngine.Purchasing): UnityPurchasing.Initialize hands the listener the stand-in store.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        /// <summary>Answers at once: OnInitialized with the builder's products, or OnInitializeFailed when it holds none.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var products = new List<Product>();
            foreach (ProductDefinition definition in builder.products)
            {
                products.Add(new Product(definition));
            }
            var store = new StoreStandIn(listener, new ProductCollection(products), builder.module.StoreName);
            listener.OnInitialized(store, store);
        }
    }
}
