// Stand-in for Unity IAP's IAppleExtensions: restoring App Store purchases.
using System;

namespace UnityEngine.Purchasing
{
    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }
}
