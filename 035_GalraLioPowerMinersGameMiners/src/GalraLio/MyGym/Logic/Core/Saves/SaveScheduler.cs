/*
 * Merges save requests into one pending save and picks when it goes out. Requests raise urgency,
 * behaviour changes add or remove blocks, and a reload drops the pending save. Every path ends in
 * SaveNow, which runs at once, through IScheduler at Clock time plus the delay, or after the last
 * block lifts. SaveNow rechecks pending and blocks, then dispatches SaveReady with the model
 * Collect builds.
 */
using System;
using System.Collections.Generic;
using Fenradex.Core.Time;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Game.Saves;
using GalraLio.PowerMiners.Game.Saves.Data;
using GalraLio.Shared.Core;
using GalraLio.Shared.Saves.Data.Components;
using strange.extensions.injector.api;
using UnityEngine;

namespace GalraLio.MyGym.Logic.Core.Saves
{
    /// <summary>
    /// Turns SaveRequested into SaveReady: waits as long as the request's SaveType allows (the
    /// most urgent of the waiting requests wins), then collects every saveable's component into
    /// one SaveModel. While any SaveBlockingContext blocks saving, requests wait; they are saved
    /// when the last block is lifted, or dropped by SaveBehaviour.Cancel or a reload. Saving
    /// starts blocked by InitialState until the game has started.
    /// </summary>
    [Implements]
    public class SaveScheduler
    {
        [Inject] public ISaveablesProvider SaveablesProvider { get; set; }
        [Inject] public SaveRequested SaveRequested { get; set; }
        [Inject] public ChangeSaveBehaviour ChangeSaveBehaviour { get; set; }
        [Inject] public SaveReady SaveReady { get; set; }
        [Inject] public SaveHolder SaveHolder { get; set; }
        [Inject] public IScheduler Scheduler { get; set; }
        [Inject] public IDateTime Clock { get; set; }
        [Inject] public GameIsReloading GameIsReloading { get; set; }

        /// <summary>
        /// Keyed by context, so a context added twice is lifted by a single Allow. Saving is
        /// blocked from construction until InitialState is allowed.
        /// </summary>
        private readonly HashSet<SaveBlockingContext> blocks = new HashSet<SaveBlockingContext> {SaveBlockingContext.InitialState};

        private bool pending;
        private SaveType pendingType;
        private ScheduledAction scheduled;
        private DateTime scheduledTime;

        public bool IsSavingBlocked => blocks.Count > 0;

        [PostConstruct]
        public void Init()
        {
            SaveRequested.AddListener(OnSaveRequested);
            ChangeSaveBehaviour.AddListener(OnChangeSaveBehaviour);
            GameIsReloading.AddListener(DropPending);
        }

        /// <summary>
        /// How long a request of the type may wait for others to join it; zero saves at once.
        /// </summary>
        public static TimeSpan DelayFor(SaveType type)
        {
            // Commit, ForceOnline, Full, AllData, Blocking and SessionDataSave fall to the default
            // and get zero, so an unblocked request of these types saves at once.
            switch (type)
            {
                case SaveType.Normal:
                case SaveType.Small:
                case SaveType.Migration:
                    return TimeSpan.FromSeconds(1);
                case SaveType.Delayed:
                case SaveType.Slow:
                    return TimeSpan.FromSeconds(5);
                case SaveType.Rare:
                    return TimeSpan.FromSeconds(30);
                default:
                    return TimeSpan.Zero;
            }
        }

        private void OnSaveRequested(SaveType type)
        {
            // A shorter delay means more urgent, so pendingType only moves toward urgency. A
            // request made while nothing is pending always takes over.
            if (!pending || DelayFor(type) < DelayFor(pendingType))
            {
                pendingType = type;
            }
            pending = true;

            // While blocked, the request is only recorded; the Allow that lifts the last block
            // saves it.
            if (IsSavingBlocked)
            {
                return;
            }

            TimeSpan delay = DelayFor(type);
            if (delay <= TimeSpan.Zero)
            {
                SaveNow();
                return;
            }

            // The delay comes from this request, not from pendingType. Example: Slow at 0s
            // schedules 5s. Normal at 2s gives due 3s, which is earlier, so the 5s action is
            // cancelled and 3s is scheduled. A later Slow at 2.5s gives due 7.5s and leaves 3s
            // standing.
            DateTime due = Clock.UtcNow + delay;
            if (scheduled != null && !scheduled.IsCanceled && scheduledTime <= due)
            {
                return;
            }

            scheduled?.Cancel();
            scheduledTime = due;
            scheduled = Scheduler.ScheduleTo(due, SaveNow);
        }

        private void OnChangeSaveBehaviour(SaveBehaviour behaviour, SaveBlockingContext context)
        {
            switch (behaviour)
            {
                case SaveBehaviour.Allow:
                    blocks.Remove(context);
                    if (!IsSavingBlocked && pending)
                    {
                        SaveNow();
                    }
                    break;
                case SaveBehaviour.Cancel:
                    blocks.Add(context);
                    // Cancel both blocks and forgets the waiting request; other behaviours only
                    // block and keep it.
                    DropPending();
                    break;
                default:
                    blocks.Add(context);
                    break;
            }
        }

        private void DropPending()
        {
            pending = false;
            scheduled?.Cancel();
            scheduled = null;
        }

        private void SaveNow()
        {
            // Cancelled first, so a direct call is not followed by a stale scheduled run. A
            // scheduled run that fires while blocked returns here and leaves the request pending
            // for the next Allow.
            scheduled?.Cancel();
            scheduled = null;
            if (!pending || IsSavingBlocked)
            {
                return;
            }

            // Cleared before dispatching, so a request made while SaveReady is handled counts as a
            // new pending save.
            pending = false;
            SaveReady.Dispatch(Collect(), pendingType);
        }

        /// <summary>
        /// Components without a running saveable keep what the last applied save held.
        /// </summary>
        private SaveModel Collect()
        {
            var model = new SaveModel {SaveTime = Clock.UtcNow};
            if (SaveHolder.LastAppliedSave != null)
            {
                // Copying first and then overlaying leaves a saveable that returns null or throws
                // with the component copied from the last applied save; with no applied save, that
                // component is absent.
                foreach (KeyValuePair<string, IComponentSave> component in SaveHolder.LastAppliedSave.Components)
                {
                    model.Components[component.Key] = component.Value;
                }
            }

            foreach (ISaveable saveable in SaveablesProvider.Saveables)
            {
                try
                {
                    IComponentSave component = saveable.SerializeComponent();
                    if (component != null)
                    {
                        model.Set(component);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError($"{saveable.GetType().Name} failed to serialize; its last saved data is kept. {e}");
                }
            }

            return model;
        }
    }
}
