/*
 * Kind of product a store item is sold as.
 */
namespace GalraLio.Core.Shop.Store
{
    public enum StoreItemType
    {
        Consumable,
        NonConsumable,
        Subscription
    }
}
