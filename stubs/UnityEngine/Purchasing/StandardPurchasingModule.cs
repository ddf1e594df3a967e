// Stand-in for Unity IAP's StandardPurchasingModule: the one store module; it configures nothing.
namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance() { return instance; }
    }
}
