/*
 * Sells capacity upgrades for one mine's mining zone. Buying the item raises the zone's level. The
 * price comes from the mine config's price list, indexed by how many upgrades have already been
 * bought.
 */
using System;
using GalraLio.Core.Shop;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.Utils;

namespace GalraLio.PowerMiners.Game.Miners.Production
{
    public class UpgradeMineCapacityShopItem : CatalogedShopItem
    {
        public Mine Mine { get; set; }

        public UpgradeMineCapacityShopItem(Mine mine)
        {
            Mine = mine;
        }

        public override void GiveToPlayer(BuyShopItemInfo info)
        {
            Mine.MiningZone.Upgrade();
        }

        /// <summary>
        /// The mine index keeps ids unique per mine; mine 0 gives "0.Capacity".
        /// </summary>
        public override string Id => $"{Mine.Index}.Capacity";
    }

    public class UpgradeMinePriceProvider : ShopItemPriceProvider<UpgradeMineCapacityShopItem>
    {
        [Inject] public MiningConfig Config { get; set; }

        protected override ItemPrice CalculatePrice(UpgradeMineCapacityShopItem myItem, int alreadyPurchased)
        {
            var miningZone = myItem.Mine.MiningZone;
            // Below the maximum level, the first purchase costs Prices[0] coins. Once the zone
            // reaches MaxLevel, the price becomes int.MaxValue coins, so the list is not read
            // beyond its end.
            return miningZone.Level != miningZone.MaxLevel
                ? new ItemPrice(myItem.Mine.Config.Prices[alreadyPurchased].Of<IdleCoins>())
                : new ItemPrice(int.MaxValue.Of<IdleCoins>());
        }
    }
}
