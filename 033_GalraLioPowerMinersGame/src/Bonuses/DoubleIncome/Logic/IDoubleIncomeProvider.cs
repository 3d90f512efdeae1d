using GalraLio.PowerMiners.Game.Miners;

namespace GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Logic
{
    public interface IDoubleIncomeProvider
    {
        /// <summary>
        /// Starts double income in the mine, or lengthens it when it already runs.
        /// </summary>
        void ActivateAt(Mine mine);

        /// <summary>
        /// Never null; an inactive state for a mine without double income.
        /// </summary>
        DoubleIncomeState GetStateAt(Mine mine);
    }
}
