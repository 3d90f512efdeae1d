/*
 * Stores each registered modifier as a timeline segment with a start, an end and a scope, and
 * builds parameters tied to one moment and scope. A parameter's Calculate calls back into Process,
 * which applies the matching modifiers of the parameter's type. Registering, removing or stopping
 * a modifier dispatches GameParametersChanged, and also PricesModified for price changers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using strange.extensions.injector.api;

namespace GalraLio.PowerMiners.Game.Miners.Parameters
{
    /// <summary>
    /// Keeps the registered modifiers on a timeline, each with the period and scope it acts in, and
    /// builds parameters that apply the modifiers active at their moment and scope.
    /// </summary>
    public class GameParameterProvider : IGameParameterProvider
    {
        /// <summary>
        /// Each registration adds its own segment, so a modifier registered twice has two;
        /// unregistering removes all of them.
        /// </summary>
        private readonly List<ModifierTimelineSegment> timeline = new List<ModifierTimelineSegment>();

        [Inject]
        public IInjectionBinder InjectionBinder { get; set; }

        [Inject]
        public GameParametersChanged GameParametersChanged { get; set; }

        [Inject]
        public PricesModified PricesModified { get; set; }

        public T Get<T>() where T : GameParameter, new() => GetCurrent<T>();

        public T GetCurrent<T>(GameParametersScope scope = null) where T : GameParameter, new() =>
            GetAt<T>(DateTime.UtcNow, scope);

        public T GetAt<T>(DateTime time, GameParametersScope scope) where T : GameParameter, new()
        {
            var parameter = new T();
            // Injection comes before Provider, Time and Scope are set; the parameter then reads
            // configs through its binder and other parameters through this provider.
            InjectionBinder.injector.Inject(parameter, false);
            parameter.Provider = this;
            parameter.Time = time;
            parameter.Scope = scope;
            return parameter;
        }

        /// <summary>
        /// Example: one segment from 10:00 to 12:00 and a range from 9:00 to 11:00 give 9:00, 10:00
        /// and 11:00. 12:00 is dropped because it is not strictly inside the range, and each range
        /// end appears once.
        /// </summary>
        public IEnumerable<DateTime> GetChangePoints(DateTime from, DateTime to)
        {
            return timeline
                .SelectMany(segment => new[] {segment.Start, segment.End})
                .Where(point => point > from && point < to)
                .Concat(new[] {from, to})
                .Distinct()
                .OrderBy(point => point);
        }

        /// <summary>
        /// Acts globally from now on, with no end.
        /// </summary>
        public void RegisterModifier(IGameParameterModifier modifier) =>
            RegisterModifier(modifier, DateTime.UtcNow, DateTime.MaxValue, GameParametersScope.Global);

        public void RegisterModifier(IGameParameterModifier modifier, DateTime start, DateTime end, GameParametersScope scope)
        {
            // A null scope is stored as Global, so AppliesIn never receives a null modifier scope.
            timeline.Add(new ModifierTimelineSegment
            {
                Modifier = modifier,
                Start = start,
                End = end,
                Scope = scope ?? GameParametersScope.Global
            });
            NotifyChanged(modifier);
        }

        public void UnregisterModifier(IGameParameterModifier modifier)
        {
            // The change is signalled only when at least one segment was removed.
            if (timeline.RemoveAll(segment => segment.Modifier == modifier) > 0)
                NotifyChanged(modifier);
        }

        public void StopModifier(IGameParameterModifier modifier)
        {
            var now = DateTime.UtcNow;
            // Only segments still running are cut off at now, and their completion callbacks fire;
            // segments that already ended keep their end. The change is signalled even when no
            // segment matched.
            foreach (var segment in timeline.Where(segment => segment.Modifier == modifier && segment.End > now))
            {
                segment.End = now;
                segment.CompletionCallback?.Invoke();
            }
            NotifyChanged(modifier);
        }

        private void NotifyChanged(IGameParameterModifier modifier)
        {
            GameParametersChanged.Dispatch(modifier);
            if (modifier is IPricesChanger)
                PricesModified.Dispatch();
        }

        public void Process<T>(T parameter) where T : ModifiableGameParameter<T>
        {
            // A copy, as a modifier may register or stop others while applied.
            var active = timeline
                .Where(segment => segment.Contains(parameter.Time) && AppliesIn(segment.Scope, parameter.Scope))
                .Select(segment => segment.Modifier)
                .OfType<IGameParameterModifier<T>>()
                .ToList();
            foreach (var modifier in active)
                modifier.ApplyTo(parameter);
        }

        /// <summary>
        /// Global modifiers apply everywhere; scoped ones in their own scope, or, when no scope is
        /// asked for, while their scope is the current one.
        /// </summary>
        private static bool AppliesIn(GameParametersScope modifierScope, GameParametersScope requested)
        {
            // Example: a modifier for a scope that is not current still applies when a parameter
            // asks for that scope explicitly, but not when the parameter's scope is null.
            if (modifierScope == GameParametersScope.Global)
                return true;
            return requested != null ? modifierScope == requested : modifierScope.IsActive;
        }
    }
}
