/*
 * Payload dispatched with ShopItemBought: the item bought and its purchase info.
 */
namespace GalraLio.Core.Shop {
    public class ShopItemBoughtArgs {
        public ShopItem Item { get; set; }
        public BuyShopItemInfo BuyShopItemInfo { get; set; }
    }
}
