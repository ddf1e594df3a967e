// Stand-in for Unity IAP's ProductMetadata: the price text, from the table the host sets with UnityPurchasing.SetPrice.
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }

        public string localizedPriceString { get; private set; }
    }
}
