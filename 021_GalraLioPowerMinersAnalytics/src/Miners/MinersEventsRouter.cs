/*
 * Turns miner-related game signals into analytics events: shop purchases, unlocks, merges, miners
 * received from any source, the collection window opening and collection sets being completed.
 * Each handler copies the base event fields into a new dictionary and adds its own fields. Some
 * handlers then chain AddSpendInfo or AddCollectionEvents. Every event that reports a town number
 * reads it from the current town. Per-mine data comes from the current mine, except for the unlock
 * prize lookup, which uses the miner's own mine.
 */
using System.Collections.Generic;
using System.Linq;
using Fenradex.Analytics;
using Fenradex.Core.Features;
using GalraLio.Core.Shop;
using strange.extensions.signal.impl;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Collections;
using GalraLio.PowerMiners.Game.Miners.Collections.Views;
using GalraLio.PowerMiners.Game.Miners.Logic;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Shop;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Towns;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Game.Towns.Logic.Parameters;
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.Analytics.Miners
{
    internal sealed class MinersEventsRouter : ShopItemBoughtAnalyticEventsRouter<MinerShopItem>
    {
        [Inject]
        public NewMinerUnlocked NewMinerUnlocked { private get; set; }

        [Inject]
        public MinersMerged MinersMerged { private get; set; }

        [Inject]
        public ITownsManager TownsManager { private get; set; }

        [Inject]
        public IGameParameterProvider GameParameterProvider { private get; set; }

        [Inject]
        public MinerReceived MinerReceived { private get; set; }

        [Inject]
        public IFeatureSet FeatureSet { private get; set; }

        [Inject]
        public IMinerUnlockPrizesProvider MinerUnlockPrizesProvider { private get; set; }

        [Inject]
        public IMinersCollection MinersCollection { private get; set; }

        [Inject]
        public WindowOpened WindowOpened { private get; set; }

        [Inject]
        public CollectionSetComplete CollectionSetComplete { private get; set; }

        protected override void Subscribe()
        {
            base.Subscribe();

            NewMinerUnlocked.AddListener(OnNewMinerUnlocked);
            MinersMerged.AddListener(OnMinerMerged);
            MinerReceived.AddListener(OnMinerReceived);
            WindowOpened.AddListener(OnWindowOpened);
            CollectionSetComplete.AddListener(OnCollectionSetComplete);
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();

            NewMinerUnlocked?.RemoveListener(OnNewMinerUnlocked);
            MinersMerged?.RemoveListener(OnMinerMerged);
            MinerReceived?.RemoveListener(OnMinerReceived);
            WindowOpened?.RemoveListener(OnWindowOpened);
            CollectionSetComplete?.RemoveListener(OnCollectionSetComplete);
        }

        protected override void OnShopItemBought(ShopItemBoughtArgs shopItemBoughtArgs)
        {
            // Only purchases whose item is a MinerShopItem are forwarded; a null argument or any
            // other item type is ignored.
            if (shopItemBoughtArgs?.Item is MinerShopItem minerShopItem)
            {
                OnItemBought(minerShopItem, shopItemBoughtArgs.BuyShopItemInfo);
            }
        }

        protected override void OnItemBought(MinerShopItem item, BuyShopItemInfo buyShopItemInfo)
        {
            var price = item.CurrentPrice;

            // Ad availability is checked first: a price that can be paid by ad is tagged "ad" even
            // if it also lists gems. Otherwise any Gems currency gives "gems", and everything else
            // gives "coins".
            var priceType = price.AvailableForAd
                ? "ad"
                : price.Currencies.Any(currency => currency is Gems)
                    ? "gems"
                    : "coins";

            Analytics.TrackGameEvent("MinerBought", new Dictionary<string, object>(GetBaseEvents())
            {
                ["type"] = priceType,
                ["level"] = item.MinerLevel,
                ["townNumber"] = TownsManager.GetCurrentTown().Index
            }.AddSpendInfo(buyShopItemInfo));
        }

        private void OnNewMinerUnlocked(Game.Miners.Miner miner)
        {
            // Prizes are looked up by miner level and by the index of the mine holding the miner's
            // cell. A null prize list, or a currency missing from it, is reported as 0.
            var prizes = MinerUnlockPrizesProvider.GetPrizesForUnlock(miner.Level, miner.Cell.Mine.Index);
            Analytics.TrackGameEvent("MinerUnlocked", new Dictionary<string, object>(GetBaseEvents())
            {
                ["level"] = miner.Level,
                ["gemsReceived"] = prizes?.FirstOrDefault(t => t.Type == CurrencyType.Gems)?.Amount ?? 0,
                ["idleCoinsReceived"] = prizes?.FirstOrDefault(t => t.Type == CurrencyType.IdleCoins)?.Amount ?? 0,
                ["dollarsReceived"] = prizes?.FirstOrDefault(t => t.Type == CurrencyType.Gold)?.Amount ?? 0,
                ["townNumber"] = TownsManager.GetCurrentTown().Index,
            }.AddCollectionEvents(MinersCollection));
        }

        private void OnMinerMerged(Game.Miners.Miner newMiner, Game.Miners.Miner mergeWith, bool firstMerge)
        {
            var level = newMiner.Level;
            // cellsUnlocked counts every purchased cell in the current mine and cellsOccupied only
            // the non-empty ones: 12 purchased with 9 filled gives 12 and 9.
            var purchasedCells = MinesManager.GetCurrentMine().PurchasedCells;
            // Merge earnings are computed only while the towns feature is available, and otherwise
            // reported as 0. The amount depends on the new miner's level and on whether this was
            // the first merge.
            var moneyReceived = FeatureSet.GetFeature<TownsFeature>().IsAvailable
                ? GameParameterProvider.GetCurrent<MergeEarnings>()
                    .For(level, firstMerge)
                    .Calculate()
                : 0;

            Analytics.TrackGameEvent("MinerMerge", new Dictionary<string, object>(GetBaseEvents())
            {
                ["cellsUnlocked"] = purchasedCells.Count,
                ["cellsOccupied"] = purchasedCells.Count(t => !t.IsEmpty),
                ["newMinerLvl"] = level,
                ["dollarsReceived"] = moneyReceived,
                ["townNumber"] = TownsManager.GetCurrentTown().Index
            });
        }

        private void OnMinerReceived(int level, string info, BuyShopItemInfo buyShopItemInfo)
        {
            string sourceId;

            // With purchase info, the source comes from how the miner was paid for: ad first, then
            // any gems currency, else idle coins. Without purchase info, the caller's info string
            // is used as given.
            if (buyShopItemInfo != null)
            {
                if (buyShopItemInfo.BoughtForAd)
                {
                    sourceId = "adWatch";
                }
                else if (buyShopItemInfo.Currencies.Any(currency => currency is Gems))
                {
                    sourceId = "gemsPurchase";
                }
                else
                {
                    sourceId = "idleCoinsPurchase";
                }
            }
            else
            {
                sourceId = info;
            }

            var mine = MinesManager.GetCurrentMine();
            // Progression is computed over the current mine only. That same value is then measured
            // against the mine's MergedMaximum for the to-max counter.
            var minerProgress = GetMinersProgression(new[] {mine});
            
            Analytics.TrackGameEvent("MinerReceived", new Dictionary<string, object>(GetBaseEvents())
            {
                ["sourceId"] = sourceId,
                ["level"] = level,
                ["townNumber"] = TownsManager.GetCurrentTown().Index,
                ["minerLevelCounterLocal"] = minerProgress,
                ["minerLevelCounterToMaxLocal"] = GetMergeProgression(minerProgress, mine.MergedMaximum)
            }.AddSpendInfo(buyShopItemInfo));
        }

        private void OnWindowOpened(Window window)
        {
            if (!(window is CollectionWindow))
            {
                return;
            }

            // Opening any other window returns early above; this event carries only base fields
            // and collection totals.
            Analytics.TrackGameEvent("WindowCollectionOpened", new Dictionary<string, object>(GetBaseEvents())
                .AddCollectionEvents(MinersCollection));
        }

        private void OnCollectionSetComplete(MinersCollectionSet set)
        {
            // Each completed set is reported with its id and with the collection totals as they
            // stand when the event fires.
            Analytics.TrackGameEvent("CollectionSetCompleted ", new Dictionary<string, object>(GetBaseEvents())
            {
                ["setId"] = set.Id
            }.AddCollectionEvents(MinersCollection));
        }
    }

    /// <summary>
    /// Adds collection totals to an event dictionary and returns the same instance, so it can be
    /// chained after a collection initializer.
    /// </summary>
    internal static class MinerCollectionExtensions
    {
        internal static Dictionary<string, object> AddCollectionEvents(
            this Dictionary<string, object> events,
            IMinersCollection collection)
        {
            var sets = collection.GetAllSets();
            
            // Collected counts are summed across all sets, and completed sets are counted: sets
            // with 3 and 5 collected, one of them complete, give 8 and 1. Dictionary.Add throws if
            // a key already exists, so this must run at most once per dictionary.
            events.Add("cardsTotalUnlocked", sets.Sum(t => t.Collected));
            events.Add("setsTotalUnlocked ", sets.Count(t => t.Completed));

            return events;
        }
    }
}
