using System;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using strange.extensions.injector.api;

namespace GalraLio.PowerMiners.Game.Miners.Parameters
{
    /// <summary>
    /// A value the game computes from configs and the modifiers active at one moment and scope.
    /// Instances are made by the parameter provider, which sets Provider, Time and Scope.
    /// </summary>
    public abstract class GameParameter
    {
        [Inject]
        public IInjectionBinder InjectionBinder { get; set; }

        public IGameParameterProvider Provider { get; set; }

        /// <summary>
        /// The moment the value is computed for; modifiers active at this time are applied.
        /// </summary>
        public DateTime Time { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// Null means the scope current when the value is computed.
        /// </summary>
        public GameParametersScope Scope { get; set; }

        public abstract double Calculate();

        /// <summary>
        /// Another parameter at the same time and scope as this one.
        /// </summary>
        protected T Get<T>() where T : GameParameter, new() => Provider.GetAt<T>(Time, Scope);

        /// <summary>
        /// An object bound in the context, usually a config.
        /// </summary>
        protected T Fetch<T>() => InjectionBinder.GetInstance<T>();
    }
}
