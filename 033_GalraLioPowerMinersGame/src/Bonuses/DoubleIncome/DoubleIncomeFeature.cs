/*
 * Makes the double-income feature count as unlocked once the mine with id 1 has a MergedMaximum of
 * at least the configured unlock level. While subscribed, it calls the base class's Check() each
 * time a NewMinerUnlocked signal fires. Unsubscribe removes that same listener.
 */
using Fenradex.Core.Features;
using GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Config;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Views;

namespace GalraLio.PowerMiners.Game.Bonuses.DoubleIncome
{
    public class DoubleIncomeFeature : GameFeature
    {
        [Inject] public DoubleIncomeConfig DoubleIncomeConfig { get; set; }
        [Inject] public IMinesManager MinesManager { get; set; }
        [Inject] public NewMinerUnlocked NewMinerUnlocked { get; set; }
        
        /// <summary>
        /// The comparison is inclusive: with an UnlockLevel of 5, a MergedMaximum of exactly 5
        /// already unlocks.
        /// </summary>
        protected override bool IsUnlocked => DoubleIncomeConfig.General.UnlockLevel <= MinesManager.GetMineById(1).MergedMaximum;
        public override string Id => "DoubleIncome.Feature";
        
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
            Check();
        }
    }
}
