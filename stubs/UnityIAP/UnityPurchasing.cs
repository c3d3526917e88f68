// Stand-in for Unity IAP (UnityEngine.Purchasing): the billing service; every purchase is declined unless a test approves it.
using System;

namespace UnityEngine.Purchasing
{
    public abstract class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.Products);
            // The listener is told of success synchronously, before Initialize returns, whereas
            // Unity IAP reports it later, once the store answers.
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>Stand-in only: lets a test approve the next purchase of a product.</summary>
    public static class StandInBilling
    {
        private static string _approvedProductId;

        static StandInBilling()
        {
            Frames.ResetDone += () => _approvedProductId = null;
        }

        public static void ApproveNextPurchase(string productId)
        {
            _approvedProductId = productId;
        }

        internal static bool TakeApproval(string productId)
        {
            if (_approvedProductId != productId)
            {
                return false;
            }
            _approvedProductId = null;
            return true;
        }
    }

    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private readonly IStoreListener _listener;

        public StandInStore(IStoreListener listener, ProductCollection products)
        {
            _listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            if (!StandInBilling.TakeApproval(product.definition.id))
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.transactionID = Guid.NewGuid().ToString("N");
            _listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            // Restoring always reports failure at once here, whatever was bought.
            callback(false);
        }
    }
}
