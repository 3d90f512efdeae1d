/*
 * Game feature that unlocks once the first mine's merged maximum reaches the configured miner
 * level, and rechecks this each time a new miner is unlocked.
 */
using Fenradex.Core.Features;
using GalraLio.PowerMiners.DailyLogin.Configs;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Views;

namespace GalraLio.PowerMiners.DailyLogin
{
    public sealed class DailyLoginFeature : GameFeature
    {
        [Inject] public DailyLoginConfig Config { private get; set; }

        [Inject] public IMinesManager MinesManager { private get; set; }
        [Inject] public NewMinerUnlocked NewMinerUnlocked { private get; set; }

        public override bool SupportsSuspension => true;
        /// <summary>
        /// For example, with MinerLevel 5 the feature unlocks when the MergedMaximum of mine id 1
        /// is 5 or more.
        /// </summary>
        protected override bool IsUnlocked => Config.General.MinerLevel <= MinesManager.GetMineById(1).MergedMaximum;

        public override string Id { get; } = "DailyLogin.Feature";

        public override void Subscribe()
        {
            NewMinerUnlocked.AddListener(OnMinerUnlocked);
        }

        public override void Unsubscribe()
        {
            NewMinerUnlocked.RemoveListener(OnMinerUnlocked);
        }

        private void OnMinerUnlocked(Miner miner)
        {
            // Re-evaluates the unlock state; the miner argument is not used.
            Check();
        }
    }
}
