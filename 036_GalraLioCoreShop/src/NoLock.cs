/*
 * A lock that never blocks; Shop falls back to it when no lock applies.
 */
namespace GalraLio.Core.Shop
{
    public class NoLock : ShopItemLock
    {
        public override bool IsLocked => false;
    }
}
