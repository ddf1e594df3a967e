// Stand-in for Unity IAP's UnityPurchasing: Initialize answers OnInitialized at once; prices and approvals come from the host.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
        static readonly List<string> approvals = new List<string>();

        public static bool Initialized { get; private set; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new List<Product>();
            foreach (ProductDefinition definition in builder.products)
            {
                string price;
                prices.TryGetValue(definition.id, out price);
                // A product with no price set by the host gets an empty price string, where the
                // real store fills it from store data.
                products.Add(new Product(definition, new ProductMetadata(price ?? "")));
            }
            var controller = new StoreController(listener, products);
            Initialized = true;
            listener.OnInitialized(controller, controller);
        }

        public static void SetPrice(string productId, string localizedPriceString)
        {
            prices[productId] = localizedPriceString;
        }

        public static void Approve(string productId)
        {
            approvals.Add(productId);
        }

        internal static bool TakeApproval(string productId)
        {
            return approvals.Remove(productId);
        }

        public static void Reset()
        {
            prices.Clear();
            approvals.Clear();
            Initialized = false;
        }
    }
}
