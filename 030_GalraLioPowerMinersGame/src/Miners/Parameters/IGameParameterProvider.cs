using System;
using System.Collections.Generic;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;

namespace GalraLio.PowerMiners.Game.Miners.Parameters
{
    /// <summary>
    /// Central source of game parameters; registered modifiers adjust the values returned by Get.
    /// </summary>
    public interface IGameParameterProvider
    {
        T Get<T>() where T : GameParameter, new();
        /// <summary>
        /// The parameter now, in the given scope (null: the current scope).
        /// </summary>
        T GetCurrent<T>(GameParametersScope scope = null) where T : GameParameter, new();
        T GetAt<T>(DateTime time, GameParametersScope scope) where T : GameParameter, new();
        /// <summary>
        /// from, to, and every moment between them at which a modifier starts or ends, in order.
        /// </summary>
        IEnumerable<DateTime> GetChangePoints(DateTime from, DateTime to);
        void RegisterModifier(IGameParameterModifier modifier);
        void RegisterModifier(IGameParameterModifier modifier, DateTime start, DateTime end, GameParametersScope scope);
        void UnregisterModifier(IGameParameterModifier modifier);
        /// <summary>
        /// Ends the modifier now but keeps its past for calculations over earlier periods.
        /// </summary>
        void StopModifier(IGameParameterModifier modifier);
        /// <summary>
        /// Applies to the parameter every modifier of its type active at its time and scope.
        /// </summary>
        void Process<T>(T parameter) where T : ModifiableGameParameter<T>;
    }

    /// <summary>
    /// Typed modifier that changes one kind of modifiable parameter when applied.
    /// </summary>
    public interface IGameParameterModifier<T> : IGameParameterModifier
        where T : ModifiableGameParameter<T>
    {
        void ApplyTo(T parameter);
    }
}
