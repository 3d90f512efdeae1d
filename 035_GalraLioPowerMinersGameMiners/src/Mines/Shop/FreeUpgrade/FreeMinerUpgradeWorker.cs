/*
 * Decides, after a miner purchase, whether to open the free-upgrade offer window. Purchases made
 * for an ad, or made while no rewarded videos are available, are ignored. Otherwise it looks for a
 * config entry that matches both the mine's MergedMaximum and the miner's level. A matching
 * purchase adds to a count kept per shop item for as long as this worker lives. Once that count
 * passes PurchasesThreshold, each further purchase rolls against Probability; a successful roll
 * resets the count and opens the window for the target level.
 */
using System.Collections.Generic;
using System.Linq;
using Fenradex.Advertising;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Mines.Shop.FreeUpgrade.Views;
using GalraLio.PowerMiners.Game.Miners.Shop;
using LanvoVel.Shared.Ui;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Mines.Shop.FreeUpgrade
{
    public class FreeMinerUpgradeWorker : IFreeMinerUpgradeWorker
    {
        public void TryProposeUpgrade(MinerShopItem item, Miner miner, BuyShopItemInfo info)
        {
            if(info.BoughtForAd)
                return;
            if (!Advertiser.HasRewardedVideos)
                return;
            MinerFreeUpgradeConfig config = Config.FreeUpgradeConfig;
            var mergedMaximum = MinesManager.GetCurrentMine().MergedMaximum;
            MinerFreeUpgradeConfigItem upgradeItem = config.Upgrades.FirstOrDefault(c => c.Level == mergedMaximum && c.MinerLevel == miner.Level);
            if(upgradeItem == null)
                return;
            // Counting happens only after the config match, so purchases that can never be
            // upgraded do not add to the count.
            if (boughtInThisSession.ContainsKey(item))
            {
                boughtInThisSession[item]++;
            }
            else
            {
                boughtInThisSession[item] = 1;
            }

            // With a PurchasesThreshold of 3, the first three matching purchases only count, and
            // the fourth is the first to reach the roll.
            if(boughtInThisSession[item] <= config.PurchasesThreshold)
                return;

            // Random.value lies in [0, 1], so a Probability of 0.25 passes about one roll in four.
            // A failed roll keeps the count, so every later purchase rolls again.
            if (Random.value > config.Probability)
                return;

            // Clearing the entry makes the threshold apply again from zero after each offer shown.
            boughtInThisSession.Remove(item);
            UiBuilder.CreateWindowWithOptions<FreeMinerUpgradeWindow>(new FreeMinerUpgradeWindowOptions
            {
                Miner = miner,
                MinerLevelTo = upgradeItem.MinerUpLevel
            });
        }

        #region Injections.Members

        [Inject] public UiBuilder UiBuilder { get; set; }
        [Inject] public IAdvertiser Advertiser { get; set; }
        [Inject] public IMinesManager MinesManager { get; set; }
        [Inject] public MiningConfig Config { get; set; }

        #endregion
        
        private readonly IDictionary<MinerShopItem, int> boughtInThisSession = new Dictionary<MinerShopItem, int>();
    }
}
