/*
 * Tracks a cyclic daily reward sequence that is persisted through the save system. Deserialize
 * restores the last claim time and slot index, builds one item per configured reward with an
 * injected task, and schedules the availability signal. GiveReward checks the activator gate and
 * the one-day cooldown, awaits the slot's task, advances the index, stamps the time, reschedules
 * the signal, announces the claim and requests a save. LastRewardNumber wraps the index back to
 * zero after the last reward, so the sequence repeats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenradex.DailyLogin.Configs;
using Fenradex.DailyLogin.Domain;
using strange.extensions;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.Shared.Core;
using GalraLio.Shared.Data;

namespace Fenradex.DailyLogin.Logic
{
    internal sealed class DailyLoginLogic : SaveableComponent<DailyLoginSaveData>, IDailyLogin
    {
        [Inject] public ITimeProvider TimeProvider { private get; set; }
        [Inject] public DailyLoginConfig Config { private get; set; }
        [Inject] public IDailyLoginActivator DailyLoginActivator { private get; set; }
        [Inject] public DailyLoginClaimed DailyLoginClaimed { private get; set; }
        [Inject] public DailyLoginAvailable DailyLoginAvailable { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }

        private readonly IList<DailyLoginItem> items = new List<DailyLoginItem>();

        private DateTime? lastRewardDate;
        private int lastRewardNumber;

        private ScheduledAction scheduledAction;

        public void Init()
        {
            Prepare();
        }

        public IList<DailyLoginItem> Items
        {
            get
            {
                // Read once so every item in the pass is compared against the same availability
                // result.
                var isNextRewardAvailable = IsNextRewardAvailable;

                for (int i = 0, j = items.Count; i < j; i++)
                {
                    // Example with three rewards and index 1: item 0 is claimed, item 1 is active
                    // if a reward is available, and item 2 is neither.
                    items[i].IsActive = (i == LastRewardNumber) && isNextRewardAvailable;
                    items[i].IsClaimed = i < LastRewardNumber;
                }

                return items;
            }
        }

        public bool IsNextRewardAvailable => DailyLoginActivator.IsActive && TimeToNextReward <= TimeSpan.Zero;

        public TimeSpan TimeToNextReward
        {
            get
            {
                if (!lastRewardDate.HasValue)
                    return TimeSpan.Zero;

                // Example: after a claim at 10:00, a clock reading of 20:00 the same day leaves 14
                // hours to wait.
                var nextRewardTime = lastRewardDate.Value.AddDays(1);

                return TimeProvider.CurrentTime < nextRewardTime
                    ? nextRewardTime - TimeProvider.CurrentTime
                    : TimeSpan.Zero;
            }
        }

        private int LastRewardNumber
        {
            get
            {
                // The getter writes the wrapped value back; with five rewards, index 5 becomes 0
                // and the cycle restarts.
                if (lastRewardNumber >= Config.General.Rewards.Length)
                    lastRewardNumber = 0;

                return lastRewardNumber;
            }
            set { lastRewardNumber = value; }
        }

        public async Task GiveReward()
        {
            if (!IsNextRewardAvailable)
                return;

            if (!items.Any())
                return;

            // The index stays in range because the getter wraps it and items holds one entry per
            // configured reward.
            var item = items[LastRewardNumber];

            // State advances only after the task completes, so if Give throws, the index and date
            // stay unchanged.
            await item.RewardTask.Give();

            LastRewardNumber++;

            lastRewardDate = TimeProvider.CurrentTime;

            // Right after a claim the remaining time is a full day, so the availability signal is
            // due one day later.
            TryStartSchedule(TimeToNextReward);

            DailyLoginClaimed?.Dispatch(new DailyLoginClaimedArgs(item));

            ScheduleSave();
        }

        private void TryStartSchedule(TimeSpan timeLeft)
        {
            if (timeLeft < TimeSpan.Zero)
                return;

            // Cancelling the previous action leaves only one pending availability dispatch.
            scheduledAction?.Cancel();

            scheduledAction = Scheduler.ScheduleIn(timeLeft, () => { DailyLoginAvailable?.Dispatch(); });
        }


        protected override DailyLoginSaveData PrepareInitialSave()
        {
            return new DailyLoginSaveData();
        }

        public override DailyLoginSaveData Serialize()
        {
            return new DailyLoginSaveData
            {
                LastRewardDate = lastRewardDate,
                LastRewardNumber = LastRewardNumber
            };
        }

        public override bool Deserialize(DailyLoginSaveData save, DateTime lastSaveTime)
        {
            lastRewardDate = save.LastRewardDate;
            LastRewardNumber = save.LastRewardNumber;

            for (int i = 0, j = Config.General.Rewards.Length; i < j; i++)
            {
                var task = Config.General.Rewards[i].GenerateTask();
                Binder.injector.Inject(task, false);
                items.Add(new DailyLoginItem($"daily.login.reward.{i}", task));
            }

            // On load, a reward that is already due gets a zero delay, and a pending cooldown gets
            // the remaining time.
            TryStartSchedule(TimeToNextReward);
            return true;
        }
    }
}
