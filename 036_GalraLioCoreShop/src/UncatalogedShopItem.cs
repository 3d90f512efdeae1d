/*
 * Base for items outside the catalog; it is never locked and returns a new NoLock on each read.
 */
namespace GalraLio.Core.Shop {
	public abstract class UncatalogedShopItem : ShopItem {
		public override bool IsCataloged => false;
		public override ShopItemLock CurrentLock => new NoLock();
	}
}
