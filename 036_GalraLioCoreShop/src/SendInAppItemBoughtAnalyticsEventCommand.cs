/*
 * Command bound to InAppItemBought that reports the purchased product to analytics as a business
 * event.
 */
using Fenradex.Analytics;
using strange.extensions.command.impl;
using UnityEngine.Purchasing;

namespace GalraLio.Core.Shop {
	public class SendInAppItemBoughtAnalyticsEventCommand : Command {
		[Inject]
		public Product Product { get; set; }

		[Inject]
		public IAnalytics Analytics { get; set; }

		public override void Execute() {
			// Currency code and localized price come from the store metadata, the spending info
			// pairs the product type name with the product id, and the receipt and transaction id
			// are passed through.
			Analytics.TrackBusinessEvent(Product.metadata.isoCurrencyCode, Product.metadata.localizedPrice,
				new SpendingInfo(Product.definition.type.ToString(), Product.definition.id), string.Empty,
				Product.receipt, Product.transactionID);
		}
	}
}
