/*
 * Counts how often the player activates one configured kind of bonus, skipping permanent
 * continuous bonuses. Subscribe hooks the bonus-activated signal and UnSubscribe detaches it, and
 * each matching activation increments progress. Town-related bonus kinds can start only once the
 * towns feature is available. The description picks a localized text by bonus kind.
 */
using Fenradex.Core.Features;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using GalraLio.PowerMiners.Game.Towns;
using GalraLio.Shared.Localization;

namespace GalraLio.PowerMiners.Achievements.Bonuses
{
    public sealed class AchievementActivateBonusTask : AchievementBaseTask<AchievementActivateBonusTaskData>
    {
        [Inject]
        public BonusActivated BonusActivated { private get; set; }

        [Inject]
        public IFeatureSet FeatureSet { private get; set; }

        /// <summary>
        /// Non-town bonus kinds can always start. The five kinds listed in IsTownBonus also need
        /// the towns feature to be available.
        /// </summary>
        public override bool CanStarted => !IsTownBonus(Data.BonusType) || FeatureSet.GetFeature<TownsFeature>().IsAvailable;

        protected internal override void Subscribe()
        {
            base.Subscribe();
            BonusActivated.AddListener(OnBonusActivated);
        }

        protected internal override void UnSubscribe()
        {
            base.UnSubscribe();
            BonusActivated?.RemoveListener(OnBonusActivated);
        }

        private void OnBonusActivated(Bonus bonus, GameParametersScope scope)
        {
            // A permanent continuous bonus is never counted, even when its type matches.
            if (bonus is ContinuousBonus continuousBonus && continuousBonus.IsPermanent)
            {
                return;
            }

            // For a null bonus, bonus?.Type is null, which never equals Data.BonusType, so a null
            // bonus returns here.
            if (Data.BonusType != bonus?.Type)
            {
                return;
            }

            IncrementProgress();
        }

        protected internal override string GenerateDescription()
        {
            switch (Data.BonusType)
            {
                case BonusType.MultiplyEarnings:
                    return L10n.Localize("achievementActivateBonusMultiplyEarnings", Data.Progress);
                case BonusType.DropFewCrates:
                    return L10n.Localize("achievementActivateBonusDropFewCrates", Data.Progress);
                default:
                    // Any other kind fills a generic text with the localized name from "bonusName"
                    // plus the enum name, for example "bonusNameBoost".
                    return L10n.Localize("achievementActivateBonus", L10n.Localize(string.Format("bonusName{0}", Data.BonusType)), Data.Progress);
            }
        }

        private bool IsTownBonus(BonusType bonusType)
        {
            switch (bonusType)
            {
                case BonusType.MultiplyEarningsWhileColleting:
                case BonusType.MultiplyEarningsWhileColletingRandomTown:
                case BonusType.MultiplyEarningsInTown:
                case BonusType.Boost:
                case BonusType.HotAirBalloon:
                    return true;
                default:
                    return false;
            }
        }
    }
}
