/*
 * Turns shop purchases of mine upgrades into analytics events. The inherited subscription delivers
 * every bought item here. The type switch picks conveyor upgrades, mine capacity upgrades and cell
 * purchases, and ignores any other item. Each handler copies the base fields and adds the item's
 * level or id plus the current town's index. It then appends the currency amounts spent before
 * sending.
 */
using System.Collections.Generic;
using Fenradex.Analytics;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.PowerMiners.Game.Miners.Shop;
using GalraLio.PowerMiners.Game.Towns.Logic;

namespace GalraLio.PowerMiners.Analytics.Miners
{
    internal sealed class GameUpgradeEventsRouter : ShopItemBoughtAnalyticEventsRouter
    {
        [Inject] 
        public ITownsManager TownsManager { private get; set; }

        protected override void OnShopItemBought(ShopItemBoughtArgs shopItemBoughtArgs)
        {
            var shopItem = shopItemBoughtArgs?.Item;
            // A null args object or a null item matches no case, so nothing is sent. This is also
            // why shopItemBoughtArgs is known to be non-null inside the cases.
            switch (shopItem)
            {
                case UpgradeConveyorShopItem upgradeConveyorShopItem:
                    // The reported level is read from the mine's conveyor at the time the signal
                    // fires, not from the shop item itself.
                    OnConveyorLevelUpgraded(upgradeConveyorShopItem.Mine.Conveyor.Level, shopItemBoughtArgs.BuyShopItemInfo);
                    break;
                case UpgradeMineCapacityShopItem upgradeMineCapacityShopItem:
                    OnMineLevelUpgraded(upgradeMineCapacityShopItem.Mine.MiningZone.Level, shopItemBoughtArgs.BuyShopItemInfo);
                    break;
                case CellShopItem cellShopItem:
                    OnCellPurchased(cellShopItem.Cell, shopItemBoughtArgs.BuyShopItemInfo);
                    break;
            }
        }

        private void OnConveyorLevelUpgraded(int level, BuyShopItemInfo buyShopItemInfo)
        {
            var events = new Dictionary<string, object>(GetBaseEvents());
            events["level"] = level;
            events["townNumber"] = TownsManager.GetCurrentTown().Index;
            Analytics.TrackGameEvent("ConveyorUpgraded", events.AddSpendInfo(buyShopItemInfo));
        }
        
        private void OnMineLevelUpgraded(int level, BuyShopItemInfo buyShopItemInfo)
        {
            var events = new Dictionary<string, object>(GetBaseEvents());
            events["level"] = level;
            events["townNumber"] = TownsManager.GetCurrentTown().Index;
            Analytics.TrackGameEvent("MineUpgraded", events.AddSpendInfo(buyShopItemInfo));
        }

        /// <summary>
        /// Cell purchases are sent as "TileUpgraded" and carry the cell's id instead of a level.
        /// </summary>
        private void OnCellPurchased(MineCell mineCell, BuyShopItemInfo buyShopItemInfo)
        {
            var events = new Dictionary<string, object>(GetBaseEvents());
            events["id"] = mineCell.Id;
            events["townNumber"] = TownsManager.GetCurrentTown().Index;
            Analytics.TrackGameEvent("TileUpgraded", events.AddSpendInfo(buyShopItemInfo));
        }
    }
}
