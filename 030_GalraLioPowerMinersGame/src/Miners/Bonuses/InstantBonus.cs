namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    /// <summary>
    /// A bonus that acts once, when activated, and is never active afterwards.
    /// </summary>
    public abstract class InstantBonus : Bonus
    {
        protected InstantBonus(BonusDescriptor descriptor) : base(descriptor)
        {
        }

        /// <summary>
        /// The amount the bonus gives, for display.
        /// </summary>
        public virtual float Value => (float) Descriptor.Amount;

        public override void Activate() => PerformAction();

        public override void Deactivate()
        {
            // Nothing lasts after the action.
        }

        public override bool IsActive() => false;

        protected abstract void PerformAction();
    }
}
