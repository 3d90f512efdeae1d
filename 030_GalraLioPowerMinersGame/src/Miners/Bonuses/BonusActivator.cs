/*
 * Continuous bonuses are started at a given time and kept in a list. Unless permanent, each also
 * gets a scheduled deactivation at its end. Other bonuses just run Activate once. Deactivate
 * clears both the list entry and the timer, and both paths raise the bonus signals with the
 * bonus's scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using GalraLio.Shared.Core;
using strange.extensions.injector.api;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    /// <summary>
    /// Activates bonuses, keeps the continuous ones that run and deactivates each when its time is
    /// over. Instant bonuses act once and are not kept.
    /// </summary>
    public class BonusActivator : IBonusActivator
    {
        private readonly List<Bonus> activeBonuses = new List<Bonus>();
        /// <summary>
        /// Holds entries only for non-permanent continuous bonuses, so an early Deactivate can
        /// cancel the pending timer.
        /// </summary>
        private readonly Dictionary<Bonus, ScheduledAction> expirations = new Dictionary<Bonus, ScheduledAction>();

        [Inject] public IInjectionBinder Binder { get; set; }
        [Inject] public IScheduler Scheduler { get; set; }
        [Inject] public BonusActivated BonusActivated { get; set; }
        [Inject] public BonusDeactivated BonusDeactivated { get; set; }

        public void Activate(Bonus bonus) => ActivateNow(bonus);

        public void ActivateNow(Bonus bonus, GameParametersScope scope = null) =>
            ActivateInPast(bonus, DateTime.UtcNow, scope);

        public void ActivateInPast(Bonus bonus, DateTime time, GameParametersScope scope = null)
        {
            // Injection comes first so the bonus has its dependencies before ActivateAt or
            // Activate run.
            Binder.injector.Inject(bonus, false);
            bonus.Scope = scope;

            if (bonus is ContinuousBonus continuous)
            {
                continuous.ActivateAt(time);
                activeBonuses.Add(bonus);
                // Example: a bonus activated at 10:00 with a 30-minute Duration is deactivated by
                // the scheduler at 10:30.
                if (!continuous.IsPermanent)
                    expirations[bonus] = Scheduler.ScheduleTo(time + continuous.Duration, () => Deactivate(bonus));
            }
            else
            {
                bonus.Activate();
            }

            BonusActivated.Dispatch(bonus, scope);
        }

        public void Deactivate(Bonus bonus)
        {
            // Instant bonuses are never in the list, and a second call finds the bonus already
            // removed, so both return here without dispatching.
            if (!activeBonuses.Remove(bonus))
                return;

            if (expirations.TryGetValue(bonus, out var expiration))
            {
                expiration.Cancel();
                expirations.Remove(bonus);
            }

            bonus.Deactivate();
            BonusDeactivated.Dispatch(bonus, bonus.Scope);
        }

        /// <summary>
        /// Only entries whose IsActive is still true are matched, not every bonus in the list.
        /// </summary>
        public bool IsAnyActiveThat(Func<Bonus, bool> predicate) =>
            activeBonuses.Where(bonus => bonus.IsActive()).Any(predicate);
    }
}
