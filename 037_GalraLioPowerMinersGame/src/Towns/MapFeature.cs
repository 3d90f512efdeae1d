/*
 * Decides whether the map feature is open. It opens once mine 1's merged maximum reaches the
 * configured map unlock level, once the map tutorial is complete, or once more than one town is
 * unlocked. Between Subscribe and Unsubscribe, each new miner unlock calls the base Check.
 */
using System.Linq;
using Fenradex.Core.Features;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Tutorial.Logic;

namespace GalraLio.PowerMiners.Game.Towns
{
    public class MapFeature : GameFeature
    {
        public override string Id => "Map.Feature";

        [Inject] public TownsConfig TownsConfig { get; set; }
        [Inject] public IMinesManager MinesManager { get; set; }
        [Inject] public ITownsManager TownsManager { get; set; }
        [Inject] public NewMinerUnlocked NewMinerUnlocked { get; set; }

        [Inject] public ITutor Tutor { get; set; }

        protected override bool IsUnlocked =>
            TownsConfig.General.MapUnlockLevel <= MinesManager.GetMineById(1).MergedMaximum
            || Tutor.IsTutorialComplete<Tutorial.MapTutorial>()
            || TownsManager.AllTowns.Count(town => town.Unlocked) > 1;

        public override void Subscribe() {
            NewMinerUnlocked.AddListener(OnMinerUnlocked);
        }

        public override void Unsubscribe() {
            NewMinerUnlocked.RemoveListener(OnMinerUnlocked);
        }

        /// <summary>
        /// The miner argument is unused. Any unlock can raise mine 1's merged maximum, so the whole
        /// condition is checked again.
        /// </summary>
        private void OnMinerUnlocked(Miner miner) {
            Check();
        }
    }
}
