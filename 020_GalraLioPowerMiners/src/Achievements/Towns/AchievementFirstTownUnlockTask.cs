/*
 * Completes once the towns feature is available, checked at game start. If towns are already
 * available at start, progress increments right away. Otherwise the task waits for a
 * feature-unlocked signal, and at that point the configured town must also exist and be unlocked.
 * UnSubscribe removes both listeners, including the feature listener that may never have been
 * added.
 */
using Fenradex.Core.Features;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Game.Towns;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.Shared.Localization;

namespace GalraLio.PowerMiners.Achievements.Towns
{
    public sealed class AchievementFirstTownUnlockTask: AchievementBaseTask<AchievementFirstTownUnlockTaskData>
    {
        [Inject]
        public ITownsManager TownsManager { private get; set; }

        [Inject]
        public FeatureUnlocked FeatureUnlocked { private get; set; }

        [Inject]
        public GameStarted GameStarted { private get; set; }

        [Inject]
        public IFeatureSet FeatureSet { private get; set; }

        public override bool CanStarted => true;

        protected internal override void Subscribe()
        {
            base.Subscribe();
            GameStarted.AddListener(OnGameStarted);
        }

        protected internal override void UnSubscribe()
        {
            base.UnSubscribe();
            GameStarted?.RemoveListener(OnGameStarted);
            // Removed here because OnGameStarted adds this listener only when towns were
            // unavailable at start.
            FeatureUnlocked?.RemoveListener(OnFeatureUnlocked);
        }

        private void OnGameStarted()
        {
            if (FeatureSet.GetFeature<TownsFeature>().IsAvailable)
            {
                IncrementProgress();
            }
            else
            {
                // Until towns unlock, progress waits on a later feature-unlock signal.
                FeatureUnlocked.AddListener(OnFeatureUnlocked);
            }
        }

        private void OnFeatureUnlocked(GameFeature gameFeature)
        {
            // The town must exist and be unlocked before the feature event counts.
            var town = TownsManager.GetTownByIndex(Data.TownId);
            if (town == null || !town.Unlocked)
            {
                return;
            }

            if (gameFeature is TownsFeature townsFeature && townsFeature.IsAvailable)
            {
                IncrementProgress();
            }
        }

        protected internal override string GenerateDescription() => L10n.Localize("achievementFirstTownUnlock", TownsManager.GetTownByIndex(Data.TownId)?.Name ?? string.Empty);
    }
}
