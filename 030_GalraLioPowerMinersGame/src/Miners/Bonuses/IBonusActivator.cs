using System;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    /// <summary>
    /// Applies and removes a bonus's effect; calls are expected in Activate/Deactivate pairs.
    /// </summary>
    public interface IBonusActivator
    {
        void Activate(Bonus bonus);
        void Deactivate(Bonus bonus);
        /// <summary>
        /// Activates the bonus now in the given scope (null: everywhere).
        /// </summary>
        void ActivateNow(Bonus bonus, GameParametersScope scope = null);
        /// <summary>
        /// Activates the bonus as if activated at the given time; it runs for what is left of it.
        /// </summary>
        void ActivateInPast(Bonus bonus, DateTime time, GameParametersScope scope = null);
        bool IsAnyActiveThat(Func<Bonus, bool> predicate);
    }
}
