/*
 * Window that offers to raise a just-bought miner to a higher level. It shows the miner's current
 * level beside the target level from its options. The player can pay for the upgrade by watching a
 * rewarded ad or by spending a fixed number of gems. Both paths end in CompleteUpgrade, which
 * upgrades the miner in the current mine and dispatches MinerReceived with the "free_upgrade"
 * source. The options carry the Miner instance and the target level.
 */
using Fenradex.Advertising;
using DG.Tweening;
using JetBrains.Annotations;
using GalraLio.Core.Shop;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.Utils;
using TMPro;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Mines.Shop.FreeUpgrade.Views
{
    [WindowMeta("FreeMinerUpgradeWindow")]
    public class FreeMinerUpgradeWindow : Window<FreeMinerUpgradeWindowOptions>
    {
        private const string UpgradeItemId = "miner.upgrade";
        /// <summary>
        /// The same constant feeds the price label in Prepare and the charge in SpendGems, so both
        /// always agree.
        /// </summary>
        private const int UpgradeGemsPrice = 3;

        protected override FreeMinerUpgradeWindowOptions DefaultOptions => new FreeMinerUpgradeWindowOptions();
        protected override void Prepare()
        {
            oldMiner.Level = Options.Miner.Level;
            upgradedMiner.Level = Options.MinerLevelTo;
            gemsPrice.text = UpgradeGemsPrice.ToString();
            // The greeting on the upgraded portrait runs 0.1 seconds later through DOTween, not
            // during Prepare.
            DOVirtual.DelayedCall(0.1f, () => upgradedMiner.Portrait.Greet());
        }

        [UsedImplicitly]
        public async void WatchAd()
        {
            // The window closes before the ad plays, so a skipped or failed ad leaves neither the
            // window nor an upgrade.
            Close();
            AdWatchResult watchResult = await Advertiser.ShowRewardedAd(MiningConfig.FreeUpgradeConfig.Placement);
            if (watchResult != AdWatchResult.Watched)
                return;
            CompleteUpgrade();
        }

        [UsedImplicitly]
        public async void SpendGems()
        {
            // CompleteUpgrade is handed to the item as its action, so the upgrade goes through the
            // shop's buying flow with a gem price. If TryBuy returns false, the window stays open.
            var spendItem = new SimpleShopItem(UpgradeItemId, CompleteUpgrade, new ItemPrice(CurrencyExt.Of<Gems>(UpgradeGemsPrice)));
            var preparedItem = Shop.PrepareItem(spendItem);
            if (await Shop.TryBuy(preparedItem))
            {
                Close();
            }
        }

        private void CompleteUpgrade()
        {
            var mine = MinesManager.GetCurrentMine();
            // Options.Miner is the instance passed in by the purchase flow, so the upgrade applies
            // to that exact miner.
            mine.UpgradeMiner(Options.Miner, Options.MinerLevelTo);
            MinerReceived.Dispatch(Options.MinerLevelTo, "free_upgrade", null);
        }

        #region Injections

        [Inject] public IAdvertiser Advertiser { get; set; }
        [Inject] public IShop Shop { get; set; }
        [Inject] public IMinesManager MinesManager { get; set; }
        [Inject] public MinerReceived MinerReceived { get; set; }
        [Inject] public MiningConfig MiningConfig { private get; set; }

        #endregion
        #region Inspector

        [SerializeField] private MinerPortraitSwitcher oldMiner;
        [SerializeField] private MinerPortraitSwitcher upgradedMiner;
        [SerializeField] private TMP_Text gemsPrice;

        #endregion
    }

    /// <summary>
    /// Carries the miner being offered the upgrade and the level it would reach.
    /// </summary>
    public class FreeMinerUpgradeWindowOptions : IWindowOptions
    {
        public Miner Miner { get; set; }
        public int MinerLevelTo { get; set; }
    }
}
