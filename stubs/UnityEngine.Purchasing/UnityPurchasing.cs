// Plain stand-in for Unity IAP (UnityEngine.Purchasing): UnityPurchasing.Initialize initialises the products
// the builder was given (with prices from TestPurchasing.SetPrice, else Resources/PurchasingProducts.json,
// else 0.99 USD) and every purchase is answered unpaid (OnPurchaseFailed, PaymentDeclined): there is no
// real store. Only a test's own call to TestPurchasing.ApproveNextPurchase() makes the next purchase pay
// (a local, unsigned receipt that no server validates). Restoring completes with no items. Callbacks come
// on a later frame (posted to the caller's SynchronizationContext when there is one, else run at once).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Unlike Unity IAP, no store is contacted. A paid purchase that the game has not confirmed
    /// stays pending in TestPurchasing, and it goes to ProcessPurchase again after every
    /// Initialize. A new purchase of a product that is still pending fails with
    /// ExistingPurchasePending.
    /// </summary>
    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product, string payload);
        void InitiatePurchase(string productId, string payload);
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (listener == null)
            {
                throw new ArgumentNullException(nameof(listener));
            }
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }
            var definitions = builder.Definitions.ToList();
            if (definitions.Count == 0)
            {
                PurchasingFrames.Later(() => listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable));
                return;
            }
            var controller = new LocalStoreController(listener, definitions.Select(TestPurchasing.CreateProduct));
            PurchasingFrames.Later(() =>
            {
                listener.OnInitialized(controller, controller);
                controller.DeliverUnfinishedTransactions();
            });
        }
    }

    internal static class PurchasingFrames
    {
        public static void Later(Action action)
        {
            var context = SynchronizationContext.Current;
            if (context != null)
            {
                context.Post(_ => Run(action), null);
            }
            else
            {
                Run(action);
            }
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }
    }

    internal sealed class LocalStoreController : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayStoreExtensions
    {
        private readonly IStoreListener listener;

        public LocalStoreController(IStoreListener listener, IEnumerable<Product> products)
        {
            this.listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            InitiatePurchase(product, string.Empty);
        }

        public void InitiatePurchase(string productId)
        {
            InitiatePurchase(productId, string.Empty);
        }

        public void InitiatePurchase(string productId, string payload)
        {
            var product = products.WithID(productId);
            if (product == null)
            {
                Console.Error.WriteLine("[Purchasing] Unable to purchase unknown product with id: " + productId);
                return;
            }
            InitiatePurchase(product, payload);
        }

        public void InitiatePurchase(Product product, string payload)
        {
            if (product == null)
            {
                Console.Error.WriteLine("[Purchasing] Trying to purchase null Product");
                return;
            }
            var known = products.WithID(product.definition.id);
            if (known == null || !known.availableToPurchase)
            {
                PurchasingFrames.Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
                return;
            }
            if (TestPurchasing.IsPending(known.definition.id))
            {
                PurchasingFrames.Later(() => listener.OnPurchaseFailed(known, PurchaseFailureReason.ExistingPurchasePending));
                return;
            }
            if (!TestPurchasing.TakeApproval())
            {
                Console.WriteLine("[Purchasing] " + known.definition.id + ": payment declined (no real store in this build)");
                PurchasingFrames.Later(() => listener.OnPurchaseFailed(known, PurchaseFailureReason.PaymentDeclined));
                return;
            }

            TestPurchasing.Pay(known, payload);
            PurchasingFrames.Later(() => Deliver(known));
        }

        public void ConfirmPendingPurchase(Product product)
        {
            if (product == null)
            {
                return;
            }
            TestPurchasing.Finish(product.definition.id);
        }

        internal void DeliverUnfinishedTransactions()
        {
            foreach (var product in products.all)
            {
                if (TestPurchasing.RestoreUnfinished(product))
                {
                    Deliver(product);
                }
            }
        }

        private void Deliver(Product product)
        {
            var result = listener.ProcessPurchase(new PurchaseEventArgs(product));
            if (result == PurchaseProcessingResult.Complete)
            {
                TestPurchasing.Finish(product.definition.id);
            }
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            if (this is T extension)
            {
                return extension;
            }
            throw new ArgumentException("The store extension " + typeof(T).Name + " is not available in this stand-in");
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            // Always reports success and redelivers nothing. A real App Store restore hands
            // earlier purchases back through ProcessPurchase.
            PurchasingFrames.Later(() => callback?.Invoke(true));
        }

        public Dictionary<string, string> GetIntroductoryPriceDictionary()
        {
            // Always empty here. Unity IAP fills this with each product's introductory price data
            // from the App Store.
            return new Dictionary<string, string>();
        }
    }
}
