/*
 * Shows a blocking processing window while in-app purchases are in flight, and a separate one
 * while purchases are restored. Start subscribes to the purchase signals. A counter tracks
 * overlapping purchases, so the window opens on the first start and closes only when the last one
 * ends. A failure reason is shown in an error window unless it is listed as a warning code, such
 * as user cancellation.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GalraLio.PowerMiners.Game.Logic;
using GalraLio.Shared.Localization;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared;
using UnityEngine;
using UnityEngine.Purchasing;

namespace GalraLio.Core.Shop.Store {
	internal sealed class InAppProcessingLogic : LogicComponent, IInAppProcessing {
		/// <summary>
		/// Failure reasons that close the window without showing an error.
		/// </summary>
		readonly InAppPurchaseFailureReason[] WarningCodes = {InAppPurchaseFailureReason.UserCancelled};
		/// <summary>
		/// Count of purchases started but not yet ended; reset to 0 in Start.
		/// </summary>
		int inAppItemInProcessing;
		Views.InAppProcessingWindow window;
		Views.InAppProcessingWindow restoreWindow;

		[Inject]
		public InAppItemBought InAppItemBought { private get; set; }

		[Inject]
		public InAppItemBuyFailed InAppItemBuyFailed { private get; set; }

		[Inject]
		public InAppItemProcessing InAppItemProcessing { private get; set; }

		[Inject]
		public RestorePurchasesProcessing RestorePurchasesProcessing { private get; set; }

		[Inject]
		public RestorePurchasesFinished RestorePurchasesFinished { private get; set; }

		[Inject]
		public UiBuilder UiBuilder { private get; set; }


		/// <summary>
		/// Called from ShopInitializer.Prepare; runs LogicComponent.Prepare.
		/// </summary>
		public void Init() {
			Prepare();
		}

		public override async Task Start() {
			inAppItemInProcessing = 0;
			InAppItemBought.AddListener(OnInAppItemBought);
			InAppItemBuyFailed.AddListener(OnInAppItemBuyFailed);
			InAppItemProcessing.AddListener(OnInAppItemProcessing);
			RestorePurchasesProcessing.AddListener(OnRestorePurchasesProcessing);
			RestorePurchasesFinished.AddListener(OnRestorePurchasesFinished);
		}

		void OnInAppItemBought(Product product) {
			StopProcessing(product);
		}

		void OnInAppItemBuyFailed(InAppItemBuyFailedArgs args) {
			StopProcessing(args.Product, args.Reason);
		}

		void OnInAppItemProcessing(Product product) {
			StartProcessing(product);
		}

		void StartProcessing(Product product) {
			// Post-increment means only the 0 to 1 step opens the window; a second purchase
			// starting while one runs raises the count to 2 and returns.
			if (inAppItemInProcessing++ != 0) {
				return;
			}

			IWindowOptions options = new Views.InAppProcessingWindowOptions { Message = L10n.Localize("inAppProcessing") };
			window = UiBuilder.CreateWindowWithOptions<Views.InAppProcessingWindow>(options, UiRootType.AboveUi);
		}

		void StopProcessing(Product product, InAppPurchaseFailureReason? error = null) {
			// An end with no matching start leaves the count at 0 and returns. Otherwise the count
			// is decremented, and work continues only at 0: with two purchases in flight, the
			// first end leaves 1 and returns.
			if (inAppItemInProcessing == 0 || --inAppItemInProcessing != 0) {
				return;
			}

			if (window != null) {
				window.Close();
			}

			// The message argument is the enum name of the failure reason.
			if (error.HasValue && !WarningCodes.Contains(error.Value)) {
				ShowError(error.ToString());
			}
		}
		
		void ShowError(string message) {
			string text = L10n.Localize("inAppProcessingFailed", message);
			IWindowOptions options = new Views.InAppProcessingFailedWindowOptions { Message = text };
			UiBuilder.CreateWindowWithOptions<Views.InAppProcessingFailedWindow>(options, UiRootType.AboveUi);
		}

		void OnRestorePurchasesProcessing() {
			IWindowOptions options = new Views.InAppProcessingWindowOptions { Message = L10n.Localize("inAppRestoreProcessing") };
			// Restore windows are not counted; the latest one is kept for
			// OnRestorePurchasesFinished to close.
			restoreWindow = UiBuilder.CreateWindowWithOptions<Views.InAppProcessingWindow>(options, UiRootType.AboveUi);
		}

		void OnRestorePurchasesFinished(bool result) {
			// The result flag is not read, so the window closes on success and on failure alike.
			if (restoreWindow != null) {
				restoreWindow.Close();
			}
		}
	}
}
