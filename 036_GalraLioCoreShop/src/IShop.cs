/*
 * Contract for a shop that catalogs items, optionally with quantities, prepares uncataloged items,
 * takes pluggable price and lock providers, and buys items asynchronously, optionally through an
 * ad.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalraLio.Core.Shop
{
    public interface IShop
    {
        void RegisterItem<T>(T item) where T : CatalogedShopItem;

        void RegisterItem<T>(T item, int quantity) where T : CatalogedShopItem;

        T PrepareItem<T>(T item) where T : UncatalogedShopItem;

        void RegisterPriceProvider(ShopItemPriceProvider provider);

        void RegisterLockProvider(ShopItemLockProvider provider);

        Task<bool> TryBuy<T>(T item, bool buyWithAd = false) where T : ShopItem;

        List<T> GetAll<T>() where T : CatalogedShopItem;

        /// <summary>
        /// How the pattern selects bought items is left to the implementation.
        /// </summary>
        int GetAmountOfBoughtItems(string pattern);
    }
}
