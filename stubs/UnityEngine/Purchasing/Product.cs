// Stand-in for Unity IAP's Product: a definition and its metadata, always available to purchase.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        public Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get { return true; } }
    }
}
