/*
 * Links miner merges and unlocks to gold rewards. After injection, Init subscribes to MinersMerged
 * and registers a prize callback with the unlock prizes provider. The unlock callback returns a
 * fixed initial reward at the configured towns unlock level. At other levels it returns merge
 * earnings while the towns feature is available. A merge gives nothing for a first merge, while
 * the feature is unavailable, or when the created miner's level exceeds the current mine's
 * MergedMaximum. Otherwise the amount is shown above the created miner through a
 * MergeBucksVisualRewarder found in the scene. Earnings are computed from the current
 * MergeEarnings parameter for the given level and first-merge flag.
 */
using Fenradex.Core.Features;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Logic;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Towns.Logic.Parameters;
using GalraLio.PowerMiners.Game.Towns.Views;
using GalraLio.Utils;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    class MergeBucksRewarder : IMergeBucksRewarder
    {
        [Inject] public IMinerUnlockPrizesProvider PrizesProvider { get; set; }

        [Inject] public MinersMerged MinersMerged { get; set; }

        [Inject] public IMinesManager MinesManager { get; set; }

        [Inject] public IRewarder Rewarder { get; set; }

        [Inject] public LazyInject<MergeBucksVisualRewarder> VisualRewarder { get; set; }

        [Inject] public IGameParameterProvider GameParameterProvider { get; set; }

        [Inject] public IFeatureSet FeatureSet { get; set; }

        [Inject] public TownsConfig TownsConfig { get; set; }

        /// <summary>
        /// Runs after injection, because both listeners depend on injected members.
        /// </summary>
        [PostConstruct]
        public void Init()
        {
            MinersMerged.AddListener(OnMinersMerged);
            PrizesProvider.RegisterPrizeProvider(GetPrizeForUnlock);
        }

        private ICurrency GetPrizeForUnlock(int level)
        {
            // The unlock level is checked before the feature flag, so the initial town reward is
            // given even while the feature is unavailable.
            if (level == TownsConfig.General.UnlockLevel)
                return TownsConfig.General.InitialTownReward.Of<Gold>();

            if (FeatureSet.GetFeature<TownsFeature>().IsAvailable)
                return BucksAmountForMerge(level, true).Of<Gold>();

            // Null means this provider adds no prize for the level.
            return null;
        }

        private void OnMinersMerged(Miner created, Miner removed, bool firstMerge)
        {
            if (!FeatureSet.GetFeature<TownsFeature>().IsAvailable)
                return;

            // Only merges up to the mine's recorded maximum earn bucks, so a merge that sets a new
            // maximum earns nothing here.
            if (MinesManager.GetCurrentMine().MergedMaximum < created.Level)
                return;

            if (firstMerge)
                return;

            var visualizer = Object.FindObjectOfType<MergeBucksVisualRewarder>();
            // The merge path computes earnings with the first-merge flag false, while unlock
            // prizes use true.
            visualizer.GiveRewardAboveMiners(created, BucksAmountForMerge(created.Level, false));
        }

        private Shared.Utils.Amounts.Amount BucksAmountForMerge(int level, bool firstMerge)
        {
            return
                GameParameterProvider.GetCurrent<MergeEarnings>(null).For(level, firstMerge).Calculate();
        }
    }
}
