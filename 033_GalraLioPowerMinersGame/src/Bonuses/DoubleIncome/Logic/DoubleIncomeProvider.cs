/*
 * Runs double income per mine: ActivateAt starts or lengthens a window, Run registers miner and
 * conveyor production modifiers in the mine's parameter scope until the end time and schedules
 * Finish, and Finish stops them and reports the end. State is kept by mine index, created on first
 * request, and each start, lengthening or end schedules a save. Serialize keeps only active
 * windows, and Deserialize rebuilds them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Config;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using GalraLio.Shared.Core;
using GalraLio.Shared.Data;

namespace GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Logic
{
    /// <summary>
    /// Multiplies what the miners and the conveyor of a mine produce, in that mine's scope, for the
    /// configured time, reports when it starts and ends, and saves the running windows.
    /// </summary>
    public class DoubleIncomeProvider : SaveableComponent<DoubleIncomeSaveData>, IDoubleIncomeProvider
    {
        /// <summary>
        /// Per mine index; an entry stays once created, with IsActive telling whether the window
        /// runs.
        /// </summary>
        private readonly Dictionary<int, DoubleIncomeState> states = new Dictionary<int, DoubleIncomeState>();
        /// <summary>
        /// The pending Finish of each mine whose window runs, so a lengthening can cancel it.
        /// </summary>
        private readonly Dictionary<int, ScheduledAction> endings = new Dictionary<int, ScheduledAction>();

        [Inject] public DoubleIncomeConfig Config { get; set; }
        [Inject] public IGameParameterProvider GameParameterProvider { get; set; }
        [Inject] public IParametersScopeProvider ScopeProvider { get; set; }
        [Inject] public IScheduler Scheduler { get; set; }
        [Inject] public DoubleIncomeStatusChanged DoubleIncomeStatusChanged { get; set; }
        [Inject] public IMinesManager MinesManager { get; set; }

        public void ActivateAt(Mine mine)
        {
            var state = GetStateAt(mine);
            var now = DateTime.UtcNow;
            var duration = TimeSpan.FromSeconds(Config.General.DurationSeconds);

            if (state.IsActive)
            {
                // Running double income is lengthened: its modifiers end later.
                Stop(state);
                // Without this the old Finish would still fire at the former end and stop the new
                // modifiers.
                endings[mine.Index].Cancel();
                // The start time stays; only the end moves. Example: with 3600 seconds configured
                // and 30 minutes left, the window now ends 90 minutes from now.
                state.EndTime += duration;
            }
            else
            {
                state.IsActive = true;
                state.StartTime = now;
                state.EndTime = now + duration;
            }

            Run(mine, state, now);
            ScheduleSave();
        }

        private void Run(Mine mine, DoubleIncomeState state, DateTime from)
        {
            var scope = ScopeProvider.GetScopeFor(mine);
            // A new list each run, so Stop clears only this run's modifiers; both use the
            // configured Multiplier, 2 unless the config sets another.
            state.Modifiers = new List<IGameParameterModifier>
            {
                new GameParameterModifier<MinerProductionPerCycle> {Multiplier = Config.General.Multiplier},
                new GameParameterModifier<ConveyorProductionPerCycle> {Multiplier = Config.General.Multiplier}
            };
            foreach (var modifier in state.Modifiers)
                GameParameterProvider.RegisterModifier(modifier, from, state.EndTime, scope);

            // Replaces any earlier entry for the mine; Finish removes it when it fires.
            endings[mine.Index] = Scheduler.ScheduleTo(state.EndTime, () => Finish(mine));
            DoubleIncomeStatusChanged.Dispatch(mine, true);
        }

        public DoubleIncomeState GetStateAt(Mine mine)
        {
            if (!states.TryGetValue(mine.Index, out var state))
            {
                state = new DoubleIncomeState {Modifiers = new List<IGameParameterModifier>()};
                states[mine.Index] = state;
            }

            return state;
        }

        private void Finish(Mine mine)
        {
            var state = GetStateAt(mine);
            Stop(state);
            state.IsActive = false;
            endings.Remove(mine.Index);
            DoubleIncomeStatusChanged.Dispatch(mine, false);
            ScheduleSave();
        }

        public override DoubleIncomeSaveData Serialize()
        {
            return new DoubleIncomeSaveData
            {
                Mines = states.Where(t => t.Value.IsActive).Select(t => new DoubleIncomeMineData
                {
                    MineIndex = t.Key, StartTime = t.Value.StartTime, EndTime = t.Value.EndTime
                }).ToList()
            };
        }

        /// <summary>
        /// Runs again each saved window that has not ended, from its saved start; ended ones are dropped.
        /// </summary>
        public override bool Deserialize(DoubleIncomeSaveData save, DateTime lastSaveTime)
        {
            states.Clear();
            endings.Clear();
            // Windows already over are skipped, so they report no start and, after the clear
            // above, leave no state.
            foreach (var data in save.Mines.Where(t => t.EndTime > DateTime.UtcNow))
            {
                var mine = MinesManager.GetMineById(data.MineIndex);
                var state = GetStateAt(mine);
                state.IsActive = true;
                state.StartTime = data.StartTime;
                state.EndTime = data.EndTime;
                // Run from the saved start, so the modifiers cover the same window as before the
                // save; Finish is scheduled at the saved EndTime.
                Run(mine, state, data.StartTime);
            }
            return true;
        }

        private void Stop(DoubleIncomeState state)
        {
            foreach (var modifier in state.Modifiers)
                GameParameterProvider.StopModifier(modifier);
            state.Modifiers.Clear();
        }
    }
}
