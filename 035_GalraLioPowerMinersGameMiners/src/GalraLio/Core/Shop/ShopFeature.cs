/*
 * Decides when the shop feature becomes available: it is unlocked once the first mine's highest
 * merged level reaches the configured shop unlock level. The check is run again each time a new
 * miner is unlocked.
 */
using Fenradex.Core.Features;
using GalraLio.Core.Wallet;
using GalraLio.Core.Wallet.Configs;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Views;

namespace GalraLio.Core.Shop
{
    public class ShopFeature : GameFeature
    {
        [Inject]
        public ShopConfig ShopConfig { get; set; }

        [Inject]
        public IMinesManager MinesManager { get; set; }

        [Inject]
        public NewMinerUnlocked NewMinerUnlocked { get; set; }

        public override string Id => "Shop.Feature";

        /// <summary>
        /// Always reads mine id 1, not the current mine. For example, with ShopUnlockLevel 5 the
        /// feature stays locked while that mine's MergedMaximum is 4 and unlocks at 5.
        /// </summary>
        protected override bool IsUnlocked => ShopConfig.General.ShopUnlockLevel <= MinesManager.GetMineById(1).MergedMaximum;

        public override void Subscribe()
        {
            NewMinerUnlocked.AddListener(OnMinerUnlocked);
        }

        public override void Unsubscribe()
        {
            NewMinerUnlocked.RemoveListener(OnMinerUnlocked);
        }

        /// <summary>
        /// Only triggers base.Check(). The base class re-evaluates IsUnlocked; the unlocked miner
        /// itself is ignored.
        /// </summary>
        private void OnMinerUnlocked(Miner miner)
        {
            base.Check();
        }
    }
}
