using System;
using GalraLio.PowerMiners.Game.Miners.Parameters;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    /// <summary>
    /// Timed bonus that changes game parameters through a registered modifier while its time limit
    /// runs.
    /// </summary>
    public abstract class ContinuousBonus : Bonus
    {
        readonly BonusTimeLimit limit;

        IGameParameterModifier modifier;

        [Inject]
        public IGameParameterProvider GameParameterProvider { get; set; }

        /// <summary>
        /// Permanent bonuses need no manual activation; only limited-duration ones do.
        /// </summary>
        public override bool NeedsManualActivation => !limit.IsPermanent;

        /// <summary>
        /// A bonus still running cannot be activated again until its limit expires.
        /// </summary>
        public override bool CanBeActivated => !IsActive();

        public TimeSpan ActiveTimeLeft => limit.ActiveTimeLeft;

        public TimeSpan Duration => TimeSpan.FromSeconds(limit.DurationSeconds);

        protected ContinuousBonus(BonusDescriptor descriptor) : base(descriptor)
        {
            limit = new BonusTimeLimit(descriptor.Duration);
        }

        public override void Activate()
        {
            limit.Activate();
            // A fresh modifier is built per activation and kept so Deactivate unregisters that
            // same instance.
            modifier = GetCoefficient();
            GameParameterProvider.RegisterModifier(modifier);
        }

        public override void Deactivate()
        {
            // Unregisters the modifier stored by the last Activate.
            GameParameterProvider.UnregisterModifier(modifier);
        }

        public override bool IsActive() => limit.IsActive;

        protected abstract IGameParameterModifier GetCoefficient();
    }

    /// <summary>
    /// Self-referencing generic so each bonus type compares stacking only against its own type.
    /// </summary>
    public abstract class ContinuousBonus<T> : ContinuousBonus where T : ContinuousBonus<T>
    {
        protected ContinuousBonus(BonusDescriptor descriptor) : base(descriptor) { }

        protected abstract bool IsStackableWith(T bonus);

        public override bool IsStackableWith(Bonus bonus)
        {
            // Bonuses of any other type never stack with this one.
            if (bonus is T casted)
            {
                return IsStackableWith(casted);
            }

            return false;
        }
    }
}
