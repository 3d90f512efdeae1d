/*
 * Connects the game's store items to Unity IAP. Start records the items and registers each item's
 * id for Apple and Google Play. OnInitialized keeps the controller, maps each found product back
 * to its item and dispatches StoreInitialized. ProcessPurchase looks up the item, returns Pending
 * and sends item and product to the validator. The validator's result is handled on the main
 * thread to grant, confirm or report failure through signals. Restoring is only attempted on
 * iPhone and macOS players.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityWeld.Binding;

namespace GalraLio.Core.Shop.Store
{
	internal sealed class StoreInternal : IStoreListener
	{
		private const string Prefix = CommonStoreItemId.Prefix;
		private const string GooglePostfix = CommonStoreItemId.GooglePostfix;
		private const string ApplePostfix = CommonStoreItemId.ApplePostfix;

		/// <summary>
		/// Null until OnInitialized; IsInitialized and Start use it to tell whether setup has
		/// finished.
		/// </summary>
		private IStoreController storeController;
		private IExtensionProvider storeExtensionProvider;

		[Inject] public StoreInitialized StoreInitialized { get; set; }
		[Inject] public InAppItemBought InAppItemBought { get; set; }
		[Inject] public IInAppValidator InAppValidator { private get; set; }
		[Inject] public GalraLio.Utils.IMainThreadDispatcher MainThreadDispatcher { private get; set; }
		[Inject] public InAppItemBuyFailed InAppItemBuyFailed { private get; set; }
		[Inject] public InAppItemProcessing InAppItemProcessing { private get; set; }
		[Inject] public RestorePurchasesProcessing RestorePurchasesProcessing { private get; set; }
		[Inject] public RestorePurchasesFinished RestorePurchasesFinished { private get; set; }

		public IStoreExtensionProvider ExtensionProvider { get; private set; }

		private string googlePlayKey;
		/// <summary>
		/// Set by Start before initialization; OnInitialized reads it to map products to items.
		/// </summary>
		private List<StoreItem> storeItems;

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
		}

		/// <summary>
		/// Unity IAP callback after a successful Initialize. Items whose id has no product keep a
		/// null Product and get no shopItems entry.
		/// </summary>
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			Debug.Log("Store initialization: PASS");

			storeController = controller;
			storeExtensionProvider = extensions;
			ExtensionProvider = new StoreExtensionProvider(storeExtensionProvider);

			foreach (var item in storeItems)
			{
				var product = storeController.products.WithID(item.Id);

				if (product != null)
				{
					shopItems[product] = item;
					item.Product = product;
				}
			}

			// Dispatched after the mapping, so listeners can already read each item's Product.
			StoreInitialized.Dispatch();
		}

		/// <summary>
		/// Until OnInitialized sets the controller, each call replaces the item list and starts
		/// initialization again; after that, calls do nothing.
		/// </summary>
		public void Start(List<StoreItem> storeItems)
		{
			if (storeController == null)
			{
				this.storeItems = storeItems;
				InitializePurchasing();
			}
		}

		public void InitializePurchasing()
		{
			if (IsInitialized())
			{
				return;
			}

			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

			googlePlayKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

			builder.Configure<IGooglePlayConfiguration>().SetPublicKey(googlePlayKey);

			foreach (var storeItem in storeItems)
			{
				// The item id is used as the store-specific id on both Apple and Google Play, and
				// a null id becomes an empty string there. ToProductType throws for an unmapped
				// item type.
				builder.AddProduct(storeItem.Id, ToProductType(storeItem.Type), new IDs {
					{ storeItem.Id ?? "", AppleAppStore.Name },
					{ storeItem.Id ?? "", GooglePlay.Name }
				});
			}

			// Asynchronous: Unity IAP later calls OnInitialized or OnInitializeFailed on this
			// object.
			UnityPurchasing.Initialize(this, builder);
		}

		/// <summary>
		/// Lookup from a Unity product to its item, filled in OnInitialized and read by
		/// ProcessPurchase.
		/// </summary>
		private readonly IDictionary<Product, StoreItem> shopItems = new Dictionary<Product, StoreItem>();

		public bool IsInitialized()
		{
			return storeController != null && storeExtensionProvider != null;
		}

		/// <summary>
		/// Throws NullReferenceException before initialization, since the controller is still null.
		/// </summary>
		public Product GetProduct(string productId)
		{
            return storeController.products.WithID(productId);
        }

        /// <summary>
        /// Problems here are only logged; no InAppItemBuyFailed signal is sent for them.
        /// </summary>
        public void BuyProductId(Product product)
		{
			try
			{
				if (IsInitialized())
				{
					if (product != null && product.availableToPurchase)
					{
						Debug.Log($"Purchasing product asychronously: '{product.definition.id}'");
						// Processing is signalled first, before Unity IAP takes over the purchase.
						InAppItemProcessing?.Dispatch(product);
						storeController.InitiatePurchase(product);
					}
					else
					{
						Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
					}
				}
				else
				{
					Debug.Log("BuyProductID FAIL. Not initialized.");
				}
			}

			catch (Exception e)
			{
				Debug.Log($"BuyProductID: FAIL. Exception during purchase. {e}");
			}
		}

		public void RestorePurchases()
		{
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");

                return;
            }
			
			// Only Apple players restore here; Unity IAP delivers restored transactions through
			// ProcessPurchase.
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
			{
				RestorePurchasesProcessing.Dispatch();
                Debug.Log("RestorePurchases started ...");
                var apple = storeExtensionProvider.GetExtension<IAppleExtensions>();

				apple.RestoreTransactions(result => {
					// Result is the bool Unity IAP passes to say whether the restore request
					// itself succeeded.
					RestorePurchasesFinished.Dispatch(result);
					Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
				});
			}
            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        /// <summary>
        /// Returning Pending keeps the transaction open in Unity IAP until ConfirmPendingPurchase
        /// runs in OnPurchaseValidated. The dictionary lookup throws for a product missing from
        /// shopItems.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            Debug.Log("Processing purchase...");
            
            var product = args.purchasedProduct;
            var item = shopItems[product];

            // The continuation may run off the Unity main thread, which is why OnPurchaseValidated
            // queues its work onto the dispatcher.
            InAppValidator.Validate(item, product).ContinueWith(OnPurchaseValidated);

            return PurchaseProcessingResult.Pending;
        }

        private void OnPurchaseValidated(Task<InAppValidateResult> result)
        {
            MainThreadDispatcher.Enqueue(() =>
            {
                // Reading Result rethrows a faulted validation task as an AggregateException
                // inside the queued action.
                var validationResult = result.Result;

                switch (validationResult.Status)
                {
                    // Failure is reported without confirming, so the purchase stays pending in
                    // Unity IAP.
                    case InAppValidateStatusCode.UnknownError:
                        InAppItemBuyFailed.Dispatch(new InAppItemBuyFailedArgs
                        {
                            Product = validationResult.Product, 
                            Reason = InAppPurchaseFailureReason.ValidationDeclined
                        });
                        break;
                    // InternalServerError is handled like Success: the item is granted first, then
                    // the purchase is confirmed and InAppItemBought dispatched.
                    case InAppValidateStatusCode.Success:
                    case InAppValidateStatusCode.InternalServerError:
                        validationResult.Item.GiveToPlayer();
                        storeController.ConfirmPendingPurchase(validationResult.Product);
                        InAppItemBought.Dispatch(validationResult.Product);
                        break;
                    // A reused receipt is confirmed to close the transaction, without granting the
                    // item.
                    case InAppValidateStatusCode.ReceiptAlreadyUsed:
                        storeController.ConfirmPendingPurchase(validationResult.Product);
                        InAppItemBuyFailed.Dispatch(new InAppItemBuyFailedArgs
                        {
                            Product = validationResult.Product,
                            Reason = InAppPurchaseFailureReason.ReceiptAlreadyUsed
                        });
                        break;
                    // Other statuses neither confirm nor signal, leaving the purchase pending.
                    default:
                        break;
                }
            });
        }

        /// <summary>
        /// Unity IAP callback; the store's reason is translated before it is signalled to
        /// listeners.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
            InAppItemBuyFailed.Dispatch(new InAppItemBuyFailedArgs
            {
                Product = product,
                Reason = ToPurchaseFailureReason(failureReason)
            });
        }

		/// <summary>
		/// One-to-one mapping. Any unlisted reason throws ArgumentOutOfRangeException out of
		/// OnPurchaseFailed.
		/// </summary>
		private InAppPurchaseFailureReason ToPurchaseFailureReason(PurchaseFailureReason failureReason)
		{
			switch (failureReason)
			{
				case PurchaseFailureReason.PurchasingUnavailable:
					return InAppPurchaseFailureReason.PurchasingUnavailable;
				case PurchaseFailureReason.ExistingPurchasePending:
					return InAppPurchaseFailureReason.ExistingPurchasePending;
				case PurchaseFailureReason.ProductUnavailable:
					return InAppPurchaseFailureReason.ProductUnavailable;
				case PurchaseFailureReason.SignatureInvalid:
					return InAppPurchaseFailureReason.SignatureInvalid;
				case PurchaseFailureReason.UserCancelled:
					return InAppPurchaseFailureReason.UserCancelled;
				case PurchaseFailureReason.PaymentDeclined:
					return InAppPurchaseFailureReason.PaymentDeclined;
				case PurchaseFailureReason.DuplicateTransaction:
					return InAppPurchaseFailureReason.DuplicateTransaction;
				case PurchaseFailureReason.Unknown:
					return InAppPurchaseFailureReason.Unknown;
				default:
					throw new ArgumentOutOfRangeException(nameof(failureReason), failureReason, null);
			}
		}
		
		/// <summary>
		/// Called while building the configuration, so an unknown type stops InitializePurchasing.
		/// </summary>
		private ProductType ToProductType(StoreItemType type)
		{
			switch (type)
			{
				case StoreItemType.Consumable:
					return ProductType.Consumable;
				case StoreItemType.NonConsumable:
					return ProductType.NonConsumable;
				case StoreItemType.Subscription:
					return ProductType.Subscription;
				default:
					throw new ArgumentOutOfRangeException(nameof(type), type, null);
			}
		}
	}
}
