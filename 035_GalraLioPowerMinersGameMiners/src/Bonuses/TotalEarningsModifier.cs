/*
 * Modifier that multiplies per-cycle mining production by k. For example, k 2 turns a production
 * of 50 into 100.
 */
namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    using Parameters;

    public class TotalEarningsModifier : IGameParameterModifier<MiningProductionPerCycle>
    {
        private double k;

        public TotalEarningsModifier(double k)
        {
            this.k = k;
        }

        public void ApplyTo(MiningProductionPerCycle parameter) => parameter
            .UpdateValue(value => value * k);
    }
}
