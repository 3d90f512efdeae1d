/*
 * Contract that tries to propose a miner upgrade from its shop item, the miner and purchase info.
 */
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners.Shop;

namespace GalraLio.PowerMiners.Game.Miners.Mines.Shop.FreeUpgrade
{
    public interface IFreeMinerUpgradeWorker
    {
        void TryProposeUpgrade(MinerShopItem item, Miner miner, BuyShopItemInfo info);
    }
}
