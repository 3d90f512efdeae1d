/*
 * Chooses the lock shown on a miner shop item. It looks up PriceTypes by the mine's MergedMaximum
 * and compares the array length there with the item's miner level.
 */
using System.Linq;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Towns.Shop;

namespace GalraLio.PowerMiners.Game.Miners.Shop
{
    public class MinerShopItemLockProvider : ShopItemLockProvider<MinerShopItem>
    {
        [Inject] public MiningConfig MiningConfig { get; set; }

        protected override ShopItemLock GetLockForInternal(MinerShopItem item)
        {
            var priceTypeConfig = MiningConfig.MinerPrices.PriceTypes;
            priceTypeConfig.TryGetValue(item.Mine.MergedMaximum, out var neededLevelConfigs);
            if (neededLevelConfigs == null)
            {
                // A MergedMaximum with no entry leaves the item unlocked.
                return new NoLock();
            }
            // With an array of length 6 for the current MergedMaximum, miner levels 1 to 6 get
            // NoLock.
            if (neededLevelConfigs.Length >= item.MinerLevel)
            {
                return new NoLock();
            }

            // This takes the first entry, in the dictionary's enumeration order, whose array is
            // long enough; its key becomes the required level for MinerLevelLock. When no entry
            // qualifies, the item gets a ProgressionLock.
            var neededItem = priceTypeConfig.FirstOrDefault(pair => pair.Value.Length >= item.MinerLevel);
            if (neededItem.Value == null)
            {
                return new ProgressionLock();
            }

            return new MinerLevelLock(neededItem.Key);
        }
    }
}
