/*
 * Plans random bonus offers during play and tracks which accepted bonuses are active. When
 * GameStarted fires, it subscribes to the bonus and merge signals, injects the configured
 * descriptors and weights them, then plans an offer. After a random delay, an offer picks a
 * weighted descriptor and dispatches BonusProposed. Accepting records the bonus and activates it.
 * Refusing it, or deactivating an active bonus, plans the next offer.
 */
namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GalraLio.Shared.Core;
    using Flow;
    using Parameters;
    using strange.extensions.injector.api;
    using LanvoVel.Shared.Utils;
    using GalraLio.PowerMiners.Game.Miners.Views;

    public class InGameBonusesPlanner
    {
        private readonly List<Bonus> activeInGameBonuses = new List<Bonus>();
        /// <summary>
        /// Seeded with the truncated seconds of game time at construction, so the sequence of
        /// weighted picks depends on when the planner was created.
        /// </summary>
        private readonly WeightedMap<BonusDescriptor> bonusesVariants = new WeightedMap<BonusDescriptor>(new Random((int) UnityEngine.Time.time));
        /// <summary>
        /// Becomes non-null once any offer has been scheduled. The merge handler plans an offer
        /// only while this is still null.
        /// </summary>
        private ScheduledAction scheduledProposition;

        [Inject] public IMinesManager MinesManager { get; set; }

        [Inject] public IInjectionBinder Binder { get; set; }

        [Inject] public IBonusActivator BonusActivator { get; set; }

        [Inject] public IScheduler Scheduler { get; set; }

        [Inject] public Configs.MiningConfig Config { get; set; }

        [Inject] public BonusAccepted BonusAccepted { get; set; }

        [Inject] public MinersMerged MinersMerged { get; set; }

        [Inject] public BonusRefused BonusRefused { get; set; }

        [Inject] public BonusProposed BonusProposed { get; set; }

        [Inject] public BonusDeactivated BonusDeactivated { get; set; }

        [Inject] public GameStarted GameStarted { get; set; }

        [PostConstruct]
        public void Start() => GameStarted.AddListener(() =>
        {
            BonusDeactivated.AddListener(OnBonusDeactivated);
            BonusAccepted.AddListener(OnBonusAccepted);
            BonusRefused.AddListener(OnBonusRefused);
            MinersMerged.AddListener(OnMinersMerged);

            foreach (var c in Config.Bonuses.Bonuses)
            {
                Binder.injector.Inject(c.Bonus, false);
                bonusesVariants.Add(c.Bonus, c.Weight);
            }

            PlanNextBonusProposition();
        });

        private void OnBonusDeactivated(Bonus bonus, Parameters.Scopes.GameParametersScope scope)
        {
            if (activeInGameBonuses.Contains(bonus))
            {
                activeInGameBonuses.Remove(bonus);
                PlanNextBonusProposition();
            }
        }

        private void OnMinersMerged(Miner mergedOne, Miner oldOne, bool newLevelAchieved)
        {
            // Starts the offer cycle when a merge reaches exactly the configured start level and
            // nothing has been scheduled yet.
            if (scheduledProposition == null && mergedOne.Level == Config.Bonuses.MinMinerLevelToStart)
            {
                PlanNextBonusProposition();
            }
        }

        private void OnBonusRefused(Bonus bonus)
        {
            PlanNextBonusProposition();
        }

        private void PlanNextBonusProposition()
        {
            // Nothing is planned while any bonus is active or while the current mine's merged
            // maximum is below the start level.
            if (activeInGameBonuses.Any() || MinesManager.GetCurrentMine().MergedMaximum < Config.Bonuses.MinMinerLevelToStart)
                return;

            var bonusesConfig = Config.Bonuses;
            // Picks a uniform delay between the minimum and maximum seconds. For example, min 30,
            // max 90 and a random value of 0.5 give 60 seconds.
            var secInterval = bonusesConfig.PeriodInSecMin + UnityEngine.Random.value * (bonusesConfig.PeriodInSecMax - bonusesConfig.PeriodInSecMin);
            scheduledProposition = Scheduler.ScheduleIn(TimeSpan.FromSeconds(secInterval), ProposeBonus);
        }

        private void OnBonusAccepted(Bonus bonus)
        {
            activeInGameBonuses.Add(bonus);
            BonusActivator.Activate(bonus);
        }

        private void ProposeBonus() => BonusProposed.Dispatch(bonusesVariants.Get().PrepareBonus());
    }

    public class BonusProposed : strange.extensions.signal.impl.Signal<Bonus>
    {
    }
}
