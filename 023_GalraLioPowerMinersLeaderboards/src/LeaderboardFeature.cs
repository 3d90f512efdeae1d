/*
 * Makes the leaderboard feature unlock from progress in the mine with id 1: it counts as unlocked
 * once that mine's MergedMaximum reaches the configured UnlockLevel. While subscribed, every
 * NewMinerUnlocked signal calls the base class's Check, so the unlock is re-evaluated each time a
 * miner unlocks.
 */
using Fenradex.Core.Features;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Leaderboards.Configs;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Leaderboards.Logic;
using UnityEngine;

namespace GalraLio.PowerMiners.Leaderboards
{
    public sealed class LeaderboardFeature : GameFeature
    {
        [Inject]
        public LeaderboardConfig Config { private get; set; }
        [Inject]
        public IMinesManager MinesManager { private get; set; }
        [Inject]
        public NewMinerUnlocked NewMinerUnlocked { private get; set; }

        /// <summary>
        /// The comparison is &lt;=, so reaching the level exactly unlocks: UnlockLevel 5 with
        /// MergedMaximum 5 gives true.
        /// </summary>
        protected override bool IsUnlocked => Config.General.UnlockLevel <= MinesManager.GetMineById(1).MergedMaximum;

        public override string Id => "Leaderbord.Feature";

        public override void Subscribe()
        {
            NewMinerUnlocked.AddListener(OnMinerUnlocked);
        }

        public override void Unsubscribe()
        {
            // Removes the same method group that Subscribe added.
            NewMinerUnlocked.RemoveListener(OnMinerUnlocked);
        }
        
        private void OnMinerUnlocked(Miner miner)
        {
            Check();
        }
    }
}
