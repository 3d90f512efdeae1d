/*
 * Sells conveyor upgrades for one mine. Buying the item upgrades that mine's conveyor. The price
 * is read from the mine's conveyor price list, indexed by how many upgrades have already been
 * bought.
 */
using System;
using GalraLio.Core.Shop;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.Utils;

namespace GalraLio.PowerMiners.Game.Miners.Production
{
    public class UpgradeConveyorShopItem : CatalogedShopItem
    {
        public Mine Mine { get; set; }

        public UpgradeConveyorShopItem(Mine mine)
        {
            Mine = mine;
        }

        public override void GiveToPlayer(BuyShopItemInfo info)
        {
            Mine.Conveyor.Upgrade();
        }

        /// <summary>
        /// The id combines the mine index with a suffix, so each mine has its own catalog entry;
        /// mine 2 gives "2.Conveyor".
        /// </summary>
        public override string Id => $"{Mine.Index}.Conveyor";
    }

    public class UpgradeConveyorPriceProvider : ShopItemPriceProvider<UpgradeConveyorShopItem>
    {
        [Inject] public MiningConfig Config { get; set; }

        protected override ItemPrice CalculatePrice(UpgradeConveyorShopItem myItem, int alreadyPurchased)
        {
            var conveyor = myItem.Mine.Conveyor;
            // The third purchase uses Prices[2]. At the maximum level the price becomes
            // int.MaxValue coins instead of reading past the list.
            return conveyor.Level < conveyor.MaxLevel
                ? new ItemPrice(Config.GetMineConfig(myItem.Mine).Conveyor.Prices[alreadyPurchased].Of<IdleCoins>())
                : new ItemPrice(int.MaxValue.Of<IdleCoins>());
        }
    }
}
