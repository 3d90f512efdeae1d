/*
 * Counts taps of one configured tap type, optionally limited to a single town. When TownId is set,
 * a tap counts only while that town is current. With no TownId, every matching tap counts. The
 * description uses a per-town text or a total text accordingly.
 */
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.Shared.Localization;

namespace GalraLio.PowerMiners.Achievements.General
{
    public sealed class AchievementTapOnTask: AchievementBaseTask<AchievementTapOnTaskData>
    {
        [Inject]
        public Tapped Tapped { private get; set; }

        [Inject]
        public ITownsManager TownsManager { private get; set; }

        /// <summary>
        /// With a town set, the task starts only if that town exists and is unlocked. A missing
        /// manager or a missing town yields false.
        /// </summary>
        public override bool CanStarted => !Data.TownId.HasValue || (TownsManager?.GetTownByIndex(Data.TownId.Value)?.Unlocked ?? false);

        protected internal override void Subscribe()
        {
            base.Subscribe();
            Tapped.AddListener(OnTapped);
        }

        protected internal override void UnSubscribe()
        {
            base.UnSubscribe();
            Tapped?.RemoveListener(OnTapped);
        }

        private void OnTapped(TapType type)
        {
            if (type != Data.TapType)
            {
                return;
            }

            // Example: with TownId 2 while town 0 is current, the matching tap is ignored.
            if (Data.TownId.HasValue && TownsManager.GetCurrentTown().Index != Data.TownId)
            {
                // Тапы на других ферма
                return;
            }
            
            IncrementProgress();
        }

        protected internal override string GenerateDescription()
        {
            return Data.TownId.HasValue ?
                L10n.Localize("achievementTapOn", L10n.Localize(string.Format("nameOf{0}", Data.TapType)), Data.Progress, TownsManager.GetTownByIndex(Data.TownId.Value).Name) :
                L10n.Localize("achievementTapOnTotal", L10n.Localize(string.Format("nameOf{0}", Data.TapType)), Data.Progress);
        }
    }
}
