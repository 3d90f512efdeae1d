/*
 * Root of the mining balance data. MiningConfig gathers sections read by ConfigJsonProperty keys,
 * and the plain classes below hold conveyor, tile, balloon, free box and offline earning settings.
 * Lookups find a mine's entry by its index with First, so an unknown mine throws rather than
 * returning null. PostProcess expects every section loaded and CurrencyFactory injected. It scales
 * miner Performance in place and prepares shop prices, so each call scales Performance again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.Data.RemoteConfiguration;
using JetBrains.Annotations;
using GalraLio.Core.Shop;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Utils;

namespace GalraLio.PowerMiners.Game.Miners.Configs
{
    public class MiningConfig : IPostProcessable
    {
        /// <summary>
        /// Has a private getter, and within this class only PostProcess reads it, to prepare offer
        /// prices.
        /// </summary>
        [Inject] [UsedImplicitly] public CurrencyFactory CurrencyFactory { private get; set; }
        
        /// <summary>
        /// Entries are matched by their Index field, so their order in the array does not matter.
        /// </summary>
        [ConfigJsonProperty(Key = "mines", IsMultiConfig = true)]
        public MineConfig[] Mines { get; set; }

        [ConfigJsonProperty(Key = "ads_miner_upgrade")]
        public MinerFreeUpgradeConfig FreeUpgradeConfig { get; set; }

        /// <summary>
        /// Matched to mines by MineId rather than by position.
        /// </summary>
        [ConfigJsonProperty(Key = "miners", IsMultiConfig = true)]
        public MinersConfig[] MinersConfig { get; set; }

        [ConfigJsonProperty(Key = "miner_shop_unlock")]
        public MinerPrices MinerPrices { get; set; }

        [ConfigJsonProperty(Key = "cool_stuff_offers")]
        public CoolStuffOffersConfig CoolStuff { get; set; }

        [ConfigJsonProperty(Key = "balloon")]
        public BalloonConfig Balloon { get; set; }

        [ConfigJsonProperty(Key = "bonuses")]
        public BonusesConfig Bonuses { get; set; }

        [ConfigJsonProperty(Key = "free_boxes")]
        public FreeBoxesConfig FreeBoxes { get; set; }

        [ConfigJsonProperty(Key = "offline_earnings")]
        public OfflineEarningsConfig OfflineEarnings { get; set; }
        
        [ConfigJsonProperty(Key = "miner_time_warp_shop_configs")]
        public MinerTimeWarpShopConfig[] MinerTimeWarpShopConfigs { get; set; }
        
        [ConfigJsonProperty(Key = "mine_cells")]
        public MineCellConfig MineCell { get; set; }
        
        public int MinerMaxLevel(int mine)
        {
            // Takes the highest Level among the mine's entries rather than the last element, so
            // the order of the array does not matter. An empty Miners array throws.
            return GetMinersConfigsFor(mine).Max(config => config.Level);
        }

        public MinerConfig[] GetMinersConfigsFor(int mineIndex)
        {
            // Returns the first entry whose MineId matches and ignores any later duplicates. It
            // throws when no entry matches.
            return MinersConfig.First(config => config.MineId == mineIndex).Miners;
        }

        public float GetPriceCoefficientFor(int mineIndex)
        {
            // Same lookup as GetMinersConfigsFor. PostProcess does not apply this coefficient.
            return MinersConfig.First(config => config.MineId == mineIndex).PriceCoefficient;
        }

        public MinerConfig ConfigForMiner(Miner miner)
        {
            // The mine is reached through the miner's cell, so the miner needs a Cell that has a
            // Mine.
            return ConfigForMinerLevel(miner.Level, miner.Cell.Mine.Index);
        }

        public MinerConfig ConfigForMinerLevel(int level, int mine)
        {
            // Needs an exact level match. Asking for level 40 in a table whose MinerMaxLevel is 30
            // throws.
            return GetMinersConfigsFor(mine).First(config => config.Level == level);
        }

        public MineConfig GetMineConfig(Mine mine)
        {
            return Mines.First(config => config.Index == mine.Index);
        }

        public double GetProductionAmountFor(Mine mine, int level)
        {
            var conveyorConfig = GetMineConfig(mine).Conveyor;
            // Clamps to the last entry: level 1 reads Production[0], and with 5 entries level 9
            // reads Production[4]. Level 0 or below, or an empty array, gives index -1 or less,
            // and ElementAtOrDefault then returns 0.
            return conveyorConfig.Production
                .ElementAtOrDefault(Math.Min(conveyorConfig.Production.Length - 1, level - 1));
        }

        public void PostProcess()
        {
            foreach (var minersConfig in MinersConfig)
            {
                // A coefficient of exactly 0 leaves Performance as loaded instead of zeroing it. A
                // coefficient of 1.5 turns 200 into 300.
                if (minersConfig.PerformanceCoefficient.Equals(0f)) continue;
                foreach (var minerConfig in minersConfig.Miners)
                {
                    minerConfig.Performance *= minersConfig.PerformanceCoefficient;
                }
            }

            foreach (var offer in MinerTimeWarpShopConfigs)
            {
                // Prices are finished with the injected factory's Create method, so
                // CurrencyFactory must already be set. A null MinerTimeWarpShopConfigs array
                // throws in this foreach.
                offer.Price.PostDeserialize(CurrencyFactory.Create);
            }

            // The three cool-stuff offers go through their shared base type, so one loop covers
            // both currency offers and the miner offer. A null offer throws here.
            foreach (BasicOfferConfig offer in new BasicOfferConfig[] { CoolStuff.FirstCurrencyOffer, CoolStuff.SecondCurrencyOffer, CoolStuff.FreeMinerOffer })
            {
                offer.Price.PostDeserialize(CurrencyFactory.Create);
            }
        }
    }

    public class MinersConfig
    {
        public int MineId { get; set; }
        public float PerformanceCoefficient { get; set; }
        public float PriceCoefficient { get; set; }
        public MinerConfig[] Miners { get; set; }
    }

    /// <summary>
    /// Level-indexed conveyor data. MaxLevel takes the shorter array, so 10 prices and 8 production
    /// entries give 8.
    /// </summary>
    public class ConveyorConfig
    {
        public double[] Prices { get; set; }

        public double[] Production { get; set; }

        public float TapCoefficient { get; set; }

        /// <summary>
        /// Maximum level on tapped conveyor for this mine
        /// </summary>
        public int MaxLevel => Math.Min(Prices.Length, Production.Length);
    }

    public class MinerPrices
    {
        public Dictionary<int, string[]> PriceTypes { get; set; }
        public int AdSpanSeconds { get; set; }
    }

    public class TilesConfig
    {
        public double[] Prices { get; set; }
        public int DefaultAmount { get; set; }
    }

    public class BalloonConfig
    {
        public List<WeightedBalloonOffer> Variants { get; set; }
        public int MinMinerLevelToStart { get; set; }
        public int MinLevelForRandomContent { get; set; }
        public int PeriodInSecMin { get; set; }
        public int PeriodInSecMax { get; set; }
        public int GemsPrice { get; set; }
    }

    public class WeightedBalloonOffer
    {
        public int Weight { get; set; }
        public BonusDescriptor Bonus { get; set; }
        public int SecondsOfCoinsIncome { get; set; }
    }

    public class FreeBoxesConfig
    {
        public List<FreeBoxConfig> FreeBoxes { get; set; }
        public int OfflineDropPeriodSec { get; set; }
    }

    public class FreeBoxConfig
    {
        public int Level { get; set; }
        public int MinerLevel { get; set; }
        public int SecMin { get; set; }
        public int SecMax { get; set; }
    }

    /// <summary>
    /// Read by OfflineEarningsCalculator. MaxLimitHours caps the offline time that counts, and
    /// MinimumOfflineTimeSec chooses between a silent payout and a window. MinimumMinerLevel gates
    /// the first mine, and the four divider fields define a clamped linear ramp over hours.
    /// </summary>
    public class OfflineEarningsConfig
    {
        public int MinimumMinerLevel { get; set; }
        public int MinimumOfflineTimeSec { get; set; }
        public int MaxLimitHours { get; set; }
        public float MinEarningDivider { get; set; }
        public float MaxEarningDivider { get; set; }
        public float MinDividerHours { get; set; }
        public float MaxDividerHours { get; set; }
        public float ProductivityCoef { get; set; }
        public int GemsPrice { get; set; }
    }
}
