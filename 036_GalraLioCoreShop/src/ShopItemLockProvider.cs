/*
 * Supplies locks for shop items. The generic form accepts only items whose runtime type is T and
 * passes them to GetLockForInternal.
 */
using System;

namespace GalraLio.Core.Shop
{
    public abstract class ShopItemLockProvider
    {
        public abstract bool CanProvideLockFor(ShopItem item);
        public abstract ShopItemLock GetLockFor(ShopItem item);
    }

    public abstract class ShopItemLockProvider<T> : ShopItemLockProvider where T : ShopItem
    {
        public override bool CanProvideLockFor(ShopItem item)
        {
            return item is T;
        }

        public override ShopItemLock GetLockFor(ShopItem item)
        {
            if (item is T typedItem)
            {
                return GetLockForInternal(typedItem);
            }

            // Shop calls CanProvideLockFor first, so other types reach this point only through
            // direct calls.
            throw new ArgumentException("Can not calculate price for " + item.Id);
        }

        protected abstract ShopItemLock GetLockForInternal(T item);
    }
}
