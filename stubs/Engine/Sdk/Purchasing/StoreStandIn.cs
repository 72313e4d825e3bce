// Stand-in of Unity IAP (UnityEngine.Purchasing): the store itself. Every purchase answers unpaid, unless a test has called PayNextPurchase.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class StoreStandIn : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private static bool payNext;

        private readonly IStoreListener listener;
        private readonly ProductCollection productCollection;
        private readonly string storeName;
        private readonly List<Action<Product>> deferredListeners = new List<Action<Product>>();

        internal StoreStandIn(IStoreListener listener, ProductCollection products, string storeName)
        {
            this.listener = listener;
            productCollection = products;
            this.storeName = storeName;
        }

        /// <summary>Host side, for a test's own call only: the next purchase is paid and reaches ProcessPurchase.</summary>
        public static void PayNextPurchase()
        {
            payNext = true;
        }

        public ProductCollection products { get { return productCollection; } }

        public void InitiatePurchase(Product product)
        {
            if (product == null || productCollection.WithID(product.definition.id) != product)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!payNext)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            payNext = false;
            product.transactionID = Guid.NewGuid().ToString("N");
            product.receipt = "{\"Store\":\"" + storeName + "\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"\"}";
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T ? (T)(object)this : default(T);
        }

        /// <summary>No purchase of this store was ever paid on the device, so there is nothing to restore.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            callback(false);
        }

        /// <summary>Kept as the store would; this store never defers a purchase, so it is never called.</summary>
        public void RegisterPurchaseDeferredListener(Action<Product> callback)
        {
            deferredListeners.Add(callback);
        }
    }
}
