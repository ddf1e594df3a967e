// Stand-in for Unity IAP's store: sells only what the host approved with UnityPurchasing.Approve, else the purchase fails as cancelled.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    internal sealed class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;

        internal StoreController(IStoreListener listener, List<Product> products)
        {
            this.listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            if (product != null && UnityPurchasing.TakeApproval(product.definition.id))
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            else
                listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            // Reports success at once without contacting the App Store, which the real extension
            // does before it calls back.
            callback(true);
        }
    }
}
