using System;
using System.Collections.Generic;
using GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Config;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using GalraLio.Shared.Core;

namespace GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Logic
{
    /// <summary>
    /// Multiplies what the miners and the conveyor of a mine produce, in that mine's scope, for the
    /// configured time, and reports when it starts and ends.
    /// </summary>
    public class DoubleIncomeProvider : IDoubleIncomeProvider
    {
        private readonly Dictionary<int, DoubleIncomeState> states = new Dictionary<int, DoubleIncomeState>();
        private readonly Dictionary<int, ScheduledAction> endings = new Dictionary<int, ScheduledAction>();

        [Inject] public DoubleIncomeConfig Config { get; set; }
        [Inject] public IGameParameterProvider GameParameterProvider { get; set; }
        [Inject] public IParametersScopeProvider ScopeProvider { get; set; }
        [Inject] public IScheduler Scheduler { get; set; }
        [Inject] public DoubleIncomeStatusChanged DoubleIncomeStatusChanged { get; set; }

        public void ActivateAt(Mine mine)
        {
            var state = GetStateAt(mine);
            var now = DateTime.UtcNow;
            var duration = TimeSpan.FromSeconds(Config.General.DurationSeconds);

            if (state.IsActive)
            {
                // Running double income is lengthened: its modifiers end later.
                Stop(state);
                endings[mine.Index].Cancel();
                state.EndTime += duration;
            }
            else
            {
                state.IsActive = true;
                state.StartTime = now;
                state.EndTime = now + duration;
            }

            var scope = ScopeProvider.GetScopeFor(mine);
            state.Modifiers = new List<IGameParameterModifier>
            {
                new GameParameterModifier<MinerProductionPerCycle> {Multiplier = Config.General.Multiplier},
                new GameParameterModifier<ConveyorProductionPerCycle> {Multiplier = Config.General.Multiplier}
            };
            foreach (var modifier in state.Modifiers)
                GameParameterProvider.RegisterModifier(modifier, now, state.EndTime, scope);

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
        }

        private void Stop(DoubleIncomeState state)
        {
            foreach (var modifier in state.Modifiers)
                GameParameterProvider.StopModifier(modifier);
            state.Modifiers.Clear();
        }
    }
}
