/*
 * Price providers compute a shop item's price from how many were already purchased. The generic
 * base narrows this to one cataloged item type, checking the type before dispatching to
 * CalculatePrice.
 */
using System;

namespace GalraLio.Core.Shop {
	public abstract class ShopItemPriceProvider {
		public abstract bool CanCalculatePriceFor(ShopItem item);
		public abstract ItemPrice CalculatePriceFor(ShopItem item, int alreadyPurchased);
		public virtual void Init() { }
	}


	public abstract class ShopItemPriceProvider<T> : ShopItemPriceProvider where T : CatalogedShopItem {
		protected abstract ItemPrice CalculatePrice(T myItem, int alreadyPurchased);

		public override bool CanCalculatePriceFor(ShopItem item) {
			return item is T;
		}

		/// <summary>
		/// Subclasses implement CalculatePrice instead. An item that is not a T throws
		/// ArgumentException naming its Id, and a null item throws NullReferenceException while
		/// reading item.Id.
		/// </summary>
		public sealed override ItemPrice CalculatePriceFor(ShopItem item, int alreadyPurchased) {
			T typedItem = item as T;
			if (typedItem != null) {
				return CalculatePrice(typedItem, alreadyPurchased);
			}

			throw new ArgumentException("Can not calculate price for " + item.Id);
		}
	}
}
