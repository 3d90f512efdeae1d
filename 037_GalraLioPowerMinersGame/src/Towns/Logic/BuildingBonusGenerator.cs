/*
 * Generates one gold amount over a duration through the scheduler. When the scheduled action
 * fires, the amount is parked as WaitingBonus and the generation clears. TryCollectBonus then
 * hands the parked amount to the rewarder as a Gold currency reward. Starting again while a
 * generation runs cancels it and subtracts the time it had already passed.
 */
using System;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.Shared.Core;
using GalraLio.Shared.Wallet.Currencies.Rewards;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Utils;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    public class BuildingBonusGenerator
    {
        [Inject]
        public IScheduler Scheduler { get; set; }

        [Inject]
        public IRewarder Rewarder { get; set; }
        
        public bool IsGenerating => currentGeneration != null;
        public bool IsReadyToCollect => WaitingBonus != null;
        public TimeSpan TimeLeft => currentGeneration?.TimeLeft ?? TimeSpan.MaxValue;
        public DateTime? GenerationStartedAt => currentGeneration?.StartTime;

        public float Progress
        {
            get
            {
                // With a 100 s total and 25 s left, progress is 0.75. With no generation running
                // it is 1.
                if (currentGeneration != null)
                    return (float) (1.0 - TimeLeft.TotalSeconds / currentGeneration.TotalDuration.TotalSeconds);
                
                return 1.0f;
            }
        }

        /// <summary>
        /// Stays set until collected; a new generation that finishes overwrites it.
        /// </summary>
        public Amount? WaitingBonus { get; private set; }
        
        private ScheduledAction currentGeneration;

        public void StartGenerating(Building building, Amount amount, TimeSpan duration, float progress = 0.0f)
        {
            Debug.Log($"start generating! {duration}");

            TimeSpan passed = TimeSpan.Zero;
            if (currentGeneration != null)
            {
                currentGeneration.Cancel();
                passed = currentGeneration.TimePassed;
            }

            // With a 60 s duration, progress 0.5 and nothing running, 30 s are scheduled.
            double left = (duration - passed).TotalSeconds * (1 - progress);
            currentGeneration = Scheduler.ScheduleIn(TimeSpan.FromSeconds(left), () =>
            {
                WaitingBonus = amount;
                currentGeneration = null;
            });

            // Passes an offset of minus duration times progress, −30 s in that example, so the
            // elapsed part counts toward the start time.
            currentGeneration.SetStartTimeOffset(-TimeSpan.FromSeconds(duration.TotalSeconds * progress));
        }

        public void TryCollectBonus()
        {
            if (!IsReadyToCollect)
                return;

            var bonus = WaitingBonus.Value;
            // Cleared before the reward is given, so a repeated call finds nothing to collect.
            WaitingBonus = null;
            Rewarder.GiveReward(new CurrencyReward(bonus.Of<Gold>(), "BuildingBonus", false));
        }
    }
}
