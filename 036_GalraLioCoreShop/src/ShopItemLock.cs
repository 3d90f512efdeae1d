/*
 * Base lock that blocks by default, with no description and a no-lock view model.
 */
namespace GalraLio.Core.Shop
{
    public abstract class ShopItemLock
    {
        public virtual bool IsLocked => true;
        public virtual ShopItemLockViewModel ViewModel => new NoLockViewModel();
        public virtual string Description => "";
    }
}
