using GalraLio.PowerMiners.Game.Miners.Parameters;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    /// <summary>
    /// Config of a bonus: how much it changes (percents, amount, multiplier) and for how long. A null
    /// Duration makes a permanent bonus.
    /// </summary>
    public abstract class BonusDescriptor
    {
        public float Percents { get; set; }
        public double Amount { get; set; }
        public float Multiplier { get; set; }
        public DurationConfig Duration { get; set; }

        public abstract BonusDescriptor SumWith(BonusDescriptor descriptor);

        public abstract BonusDescriptor Clone();

        protected abstract Bonus PrepareBonusInternal();

        /// <summary>
        /// A new bonus of this descriptor each call.
        /// </summary>
        public virtual Bonus PrepareBonus() => PrepareBonusInternal();

        /// <summary>
        /// A new bonus whose parameter changes go through the given provider.
        /// </summary>
        public Bonus PrepareBonus(IGameParameterProvider provider)
        {
            var bonus = PrepareBonus();
            if (bonus is ContinuousBonus continuous)
                continuous.GameParameterProvider = provider;
            return bonus;
        }
    }
}
