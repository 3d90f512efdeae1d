/*
 * Three rarity tiers, declared from Common through Legendary.
 */
namespace GalraLio.PowerMiners.Game.Miners.Collections
{
    public enum Rarity
    {
        Common,
        Rare,
        Legendary
    }
}
