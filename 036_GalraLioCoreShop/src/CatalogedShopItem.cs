/*
 * Cataloged shop item whose price, lock and expiry are not stored but read on every access from
 * delegates handed in after construction through the three Init methods.
 */
using System;

namespace GalraLio.Core.Shop {
    public abstract class CatalogedShopItem : ShopItem {
        Func<ItemPrice> priceGetter;
        Func<ShopItemLock> lockGetter;
        Func<bool> expirationCheck;

        public override ShopItemLock CurrentLock => lockGetter?.Invoke();
        public override ItemPrice CurrentPrice => priceGetter?.Invoke();
        /// <summary>
        /// Price and lock return null when no getter was set, but this throws if
        /// InitExpirationCheck was never called.
        /// </summary>
        public override bool IsExpired => expirationCheck();
        public override bool IsCataloged => true;

        public void InitPriceGetter(Func<ItemPrice> getter) {
            priceGetter = getter;
        }

        public void InitLockGetter(Func<ShopItemLock> getter) {
            lockGetter = getter;
        }

        public void InitExpirationCheck(Func<bool> getter) {
            expirationCheck = getter;
        }
    }
}
