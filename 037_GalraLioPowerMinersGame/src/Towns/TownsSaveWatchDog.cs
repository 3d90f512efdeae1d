/*
 * Requests a full save (SaveType.AllData) whenever a building is upgraded or a bonus becomes
 * pending. Init attaches both listeners once injection has finished, and nothing here removes
 * them.
 */
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.PowerMiners.Game.Towns.Logic;

namespace GalraLio.PowerMiners.Game.Towns {
    public class TownsSaveWatchdog {
        [Inject] public SaveRequested SaveRequested { get; set; }

        [Inject] public BuildingUpgraded BuildingUpgraded { get; set; }
        [Inject] public BonusBecomePending BonusBecomePending { get; set; }

        private void RequestSave() {
            SaveRequested.Dispatch(SaveType.AllData);
        }

        [PostConstruct]
        public void Init() {
            BuildingUpgraded.AddListener(OnBuildingUpgraded);
            BonusBecomePending.AddListener(OnBonusPending);
        }

        private void OnBonusPending(Miners.Bonuses.Bonus b) {
            RequestSave();
        }

        /// <summary>
        /// Both arguments are ignored; every upgrade triggers the same save.
        /// </summary>
        private void OnBuildingUpgraded(Building arg1, Shared.Utils.Animated arg2) {
            RequestSave();
        }
    }
}
