/*
 * Reports town progress to analytics from two sources: shop purchases of towns and buildings, and
 * the TownCompleted signal. Subscribe and Unsubscribe call the base versions first, so the shop
 * listener stays wired alongside the town listener. Purchase events carry the base fields plus
 * spend info, while the completion event sends only the town index.
 */
using System.Collections.Generic;
using Fenradex.Analytics;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Game.Towns.Shop;

namespace GalraLio.PowerMiners.Analytics.Towns
{
    internal sealed class TownEventsRouter : ShopItemBoughtAnalyticEventsRouter
    {
        [Inject]
        public TownCompleted TownCompleted { private get; set; }

        protected override void Subscribe()
        {
            base.Subscribe();
            TownCompleted.AddListener(OnTownCompleted);
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            TownCompleted?.RemoveListener(OnTownCompleted);
        }

        protected override void OnShopItemBought(ShopItemBoughtArgs shopItemBoughtArgs)
        {
            var shopItem = shopItemBoughtArgs?.Item;
            // Any other bought item, or a null one, falls through without sending anything.
            switch (shopItem)
            {
                case TownShopItem townItem:
                    OnTownUnlocked(townItem, shopItemBoughtArgs.BuyShopItemInfo);
                    break;
                case BuildingShopItem buildingItem:
                    OnBuildingConstructed(buildingItem, shopItemBoughtArgs.BuyShopItemInfo);
                    break;
            }
        }

        private void OnTownUnlocked(TownShopItem item, BuyShopItemInfo buyShopItemInfo)
        {
            var events = new Dictionary<string, object>(GetBaseEvents());
            events["index"] = item.Id;
            Analytics.TrackGameEvent("TownUnlocked", events.AddSpendInfo(buyShopItemInfo));
        }

        private void OnBuildingConstructed(BuildingShopItem item, BuyShopItemInfo buyShopItemInfo)
        {
            var building = item.Building;
            var events = new Dictionary<string, object>(GetBaseEvents());
            events["stage"] = building.Level;
            events["name"] = building.Id;
            // isLastStage is true only when the building has reached its MaxLevel, for example
            // level 3 of 3.
            events["isLastStage"] = building.Level == building.MaxLevel;
            // The town number comes from the building's own town, not from the current town used
            // by other routers.
            events["townNumber"] = building.Town.Index;
            Analytics.TrackGameEvent("BuildingConstructed", events.AddSpendInfo(buyShopItemInfo));
        }
        
        private void OnTownCompleted(Town town)
        {
            // One key and value are passed directly, without GetBaseEvents, so no session or miner
            // fields are included.
            Analytics.TrackGameEvent("TownCompleted", "index", town.Index);
        }
    }
}
