/*
 * Decides whether the towns feature is open. It opens once mine 1's merged maximum reaches the
 * general UnlockLevel or once the town tutorial is complete. Unlike the map gate, the number of
 * unlocked towns plays no part. While subscribed, each newly unlocked miner calls the base Check.
 */
using Fenradex.Core.Features;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Tutorial.Logic;

namespace GalraLio.PowerMiners.Game.Towns
{
    public class TownsFeature : GameFeature
    {
        public override string Id => "Towns.Feature";

        [Inject] public TownsConfig TownsConfig { get; set; }
        [Inject] public IMinesManager MinesManager { get; set; }
        [Inject] public ITownsManager TownsManager { get; set; }
        [Inject] public NewMinerUnlocked NewMinerUnlocked { get; set; }

        [Inject] public ITutor Tutor { get; set; }

        protected override bool IsUnlocked =>
            TownsConfig.General.UnlockLevel <= MinesManager.GetMineById(1).MergedMaximum
            || Tutor.IsTutorialComplete<Tutorial.TownTutorial>();

        public override void Subscribe() {
            NewMinerUnlocked.AddListener(OnMinerUnlocked);
        }

        public override void Unsubscribe() {
            NewMinerUnlocked.RemoveListener(OnMinerUnlocked);
        }

        /// <summary>
        /// The miner itself is unused; only the unlock condition matters.
        /// </summary>
        private void OnMinerUnlocked(Miner miner) {
            Check();
        }
    }
}
