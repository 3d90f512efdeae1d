/*
 * Base for tutorials that become ready when a miner of a given level is unlocked in the first
 * mine. Subclasses supply NeededLevel; this class listens to NewMinerUnlocked between Subscribe
 * and Unsubscribe.
 */
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Views;

namespace GalraLio.PowerMiners.Tutorial.Logic.Scriptable
{
    public abstract class TutorialAfterMinerUnlock : SimpleScriptableTutorial
    {
        [Inject]
        public NewMinerUnlocked NewMinerUnlocked { get; set; }

        [Inject]
        public IMinesManager MinesManager { get; set; }

        /// <summary>
        /// Once set to true, nothing in this class resets it.
        /// </summary>
        private bool isReady;
        protected abstract int NeededLevel { get; }

        /// <summary>
        /// While the tutorial is active it blocks saving.
        /// </summary>
        public override bool BlocksSave => true;

        public override bool IsReady => isReady;

        public override void Subscribe()
        {
            base.Subscribe();
            NewMinerUnlocked.AddListener(this.OnMinerUnlocked);
        }

        private void OnMinerUnlocked(Miner miner)
        {
            // Unlocks in any mine other than the first are ignored, even at the needed level.
            if (!this.MinesManager.GetCurrentMine().IsFirst())
            {
                return;
            }

            // Exact level match. With NeededLevel 4, unlocking a level-5 miner does not make the
            // tutorial ready.
            if (miner.Level == NeededLevel)
            {
                isReady = true;
            }
        }

        public override void Unsubscribe()
        {
            base.Unsubscribe();
            NewMinerUnlocked.RemoveListener(this.OnMinerUnlocked);
        }
    }
}
