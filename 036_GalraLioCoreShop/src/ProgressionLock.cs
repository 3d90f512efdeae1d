/*
 * Uses every base default: locked, an empty description and a no-lock view model.
 */
namespace GalraLio.Core.Shop
{
    public class ProgressionLock : ShopItemLock
    {
    }
}
