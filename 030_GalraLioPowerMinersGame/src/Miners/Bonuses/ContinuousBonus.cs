/*
 * Implements bonuses that last for a time. Activation starts a time limit whose length is the
 * BonusDuration parameter at the activation time, then registers a parameter modifier with the
 * provider for that window in the bonus's scope. Deactivation unregisters the modifier. The
 * generic subclass builds the modifier from the descriptor's percents and multiplier.
 */
using System;
using GalraLio.PowerMiners.Game.Bonuses.General.Tags;
using GalraLio.PowerMiners.Game.Miners.Parameters;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    public abstract class ContinuousBonus : Bonus
    {
        /// <summary>
        /// Built from the descriptor's duration; holds the activation time, the end time and
        /// whether the bonus is permanent.
        /// </summary>
        readonly BonusTimeLimit limit;

        /// <summary>
        /// Set on each activation; Deactivate unregisters the one created last.
        /// </summary>
        IGameParameterModifier modifier;

        [Inject]
        public IGameParameterProvider GameParameterProvider { get; set; }

        /// <summary>
        /// Only bonuses with a limited duration wait for the player to activate them.
        /// </summary>
        public override bool NeedsManualActivation => !limit.IsPermanent;

        /// <summary>
        /// A bonus still within its time limit cannot be activated again.
        /// </summary>
        public override bool CanBeActivated => !IsActive();

        public TimeSpan ActiveTimeLeft => limit.ActiveTimeLeft;

        public TimeSpan Duration => TimeSpan.FromSeconds(limit.DurationSeconds);

        protected ContinuousBonus(BonusDescriptor descriptor) : base(descriptor)
        {
            limit = new BonusTimeLimit(descriptor.Duration);
        }

        public bool IsPermanent => limit.IsPermanent;

        /// <summary>
        /// MinValue stands for a bonus that was never activated.
        /// </summary>
        public DateTime ActivationTime => limit.ActivationTime ?? DateTime.MinValue;

        public override void Activate() => ActivateAt(DateTime.UtcNow);

        /// <summary>
        /// Activates as if it had been activated at the given time, which may be in the past.
        /// </summary>
        public void ActivateAt(DateTime time)
        {
            // The duration is read at the given time for this bonus, so modifiers active at that
            // moment can change it.
            limit.Activate(time, GameParameterProvider.GetAt<BonusDuration>(time, Scope).For(this).Calculate());
            modifier = CreateModifier();
            // Must follow the limit's activation, because EndTime comes from it.
            GameParameterProvider.RegisterModifier(modifier, time, limit.EndTime, Scope);
        }

        public override void Deactivate()
        {
            GameParameterProvider.UnregisterModifier(modifier);
        }

        public override bool IsActive() => limit.IsActive;

        protected abstract IGameParameterModifier CreateModifier();
    }

    /// <summary>
    /// Continuous bonus that changes parameters of type T by the descriptor's percents and
    /// multiplier; bonuses on the same parameter type stack.
    /// </summary>
    public abstract class ContinuousBonus<T> : ContinuousBonus where T : ModifiableGameParameter<T>
    {
        protected ContinuousBonus(BonusDescriptor descriptor) : base(descriptor) { }

        protected override IGameParameterModifier CreateModifier() => new GameParameterModifier<T>
        {
            Percents = Descriptor.Percents,
            Multiplier = Descriptor.Multiplier
        };

        /// <summary>
        /// Stacks only with bonuses that modify the same parameter type.
        /// </summary>
        public override bool IsStackableWith(Bonus bonus) => bonus is ContinuousBonus<T>;
    }
}
