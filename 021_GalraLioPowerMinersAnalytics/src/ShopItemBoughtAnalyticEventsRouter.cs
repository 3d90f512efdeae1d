/*
 * Provides the shop-purchase plumbing shared by routers that report bought items. The non-generic
 * base listens to the ShopItemBought signal and passes every purchase to the abstract
 * OnShopItemBought. AddSpendInfo appends the amount spent in each currency.
 */
using System.Collections.Generic;
using Fenradex.Analytics;
using strange.extensions.signal.impl;
using GalraLio.Core.Shop;

namespace GalraLio.PowerMiners.Analytics
{
    internal abstract class ShopItemBoughtAnalyticEventsRouter : BaseAnalyticEventsRouter
    {
        [Inject]
        public ShopItemBought ShopItemBought { private get; set; }

        protected override void Subscribe()
        {
            ShopItemBought.AddListener(OnShopItemBought);
        }

        protected override void Unsubscribe()
        {
            ShopItemBought?.RemoveListener(OnShopItemBought);
        }

        protected abstract void OnShopItemBought(ShopItemBoughtArgs shopItemBoughtArgs);
    }

    internal abstract class ShopItemBoughtAnalyticEventsRouter<TShopItem> : ShopItemBoughtAnalyticEventsRouter where TShopItem : ShopItem
    {
        protected abstract void OnItemBought(TShopItem shopItem, BuyShopItemInfo buyShopItemInfo);
    }

    internal static class AnalyticEventsExtensions
    {   
        /// <summary>
        /// Changes and returns the same dictionary, so the result can be passed straight to
        /// TrackGameEvent. Add throws if any of these three keys is already present. The Gold
        /// currency is reported under bucksSpent.
        /// </summary>
        internal static Dictionary<string, object> AddSpendInfo(this Dictionary<string, object> events, BuyShopItemInfo info)
        {
            events.Add("gemsSpent", info.GetSpendAmount(GalraLio.MyGym.Logic.Currencies.CurrencyType.Gems));
            events.Add("idleCoinsSpent", info.GetSpendAmount(GalraLio.MyGym.Logic.Currencies.CurrencyType.IdleCoins));
            events.Add("bucksSpent", info.GetSpendAmount(GalraLio.MyGym.Logic.Currencies.CurrencyType.Gold));
            return events;
        }
    }
}
