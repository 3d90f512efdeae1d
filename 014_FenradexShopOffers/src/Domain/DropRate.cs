/*
 * Rarity tiers that each offer slot draws one offer from.
 */
namespace Fenradex.Shop.Offers.Domain
{
    public enum DropRate
    {
        Common,
        Uncommon,
        Rare,
        Legendary
    }
}
