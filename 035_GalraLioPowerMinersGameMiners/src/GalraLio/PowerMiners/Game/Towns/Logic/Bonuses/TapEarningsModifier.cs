/*
 * Modifier that raises the tap earnings multiplier by value percent of itself. For example, value
 * 50 turns 2 into 3.
 */
namespace GalraLio.PowerMiners.Game.Towns.Logic.Bonuses
{
    using Miners.Parameters;

    public class TapEarningsModifier : IGameParameterModifier<TapEarningsMultiplier>
    {
        private readonly float value;

        public TapEarningsModifier(float value)
        {
            this.value = value;
        }

        public void ApplyTo(TapEarningsMultiplier parameter) => parameter
            .UpdateValue(v => v + v / 100d * value);
    }
}
