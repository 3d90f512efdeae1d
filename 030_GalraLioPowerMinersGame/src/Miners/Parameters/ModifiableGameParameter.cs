using System;

namespace GalraLio.PowerMiners.Game.Miners.Parameters
{
    /// <summary>
    /// A parameter with a default value that registered modifiers of type
    /// IGameParameterModifier&lt;T&gt; change: they add percents and multipliers, change the value
    /// directly or override it.
    /// </summary>
    public abstract class ModifiableGameParameter<T> : GameParameter where T : ModifiableGameParameter<T>
    {
        private bool overridden;

        protected double Value { get; set; }

        /// <summary>
        /// Sum of the multipliers added; zero means no multiplier.
        /// </summary>
        protected float Multiplier { get; set; }

        /// <summary>
        /// Sum of the percents added.
        /// </summary>
        protected float Percents { get; set; }

        /// <summary>
        /// Sets Value to the default the modifiers start from.
        /// </summary>
        protected virtual void PrepareDefault()
        {
            Value = 0;
            Multiplier = 0;
            Percents = 0;
            overridden = false;
        }

        /// <summary>
        /// Default value, changed by the active modifiers: the multiplier (when any) multiplies it,
        /// then the percents add to it. An override wins over both.
        /// </summary>
        public override double Calculate()
        {
            PrepareDefault();

            Provider.Process(this as T);

            if (overridden)
                return Value;

            var result = Value;
            if (Multiplier > 0f)
                result *= Multiplier;

            return result + result / 100d * Percents;
        }

        public virtual void AddMultiplier(float multiplier)
        {
            Multiplier += multiplier;
        }

        public virtual void AddPercents(float percents)
        {
            Percents += percents;
        }

        public void OverrideWith(float value)
        {
            Value = value;
            overridden = true;
        }

        public void UpdateValue(Func<double, double> update)
        {
            Value = update(Value);
        }
    }
}
