using GalraLio.PowerMiners.Game.Miners;
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Logic
{
    /// <summary>
    /// The mine and whether double income now runs there.
    /// </summary>
    public class DoubleIncomeStatusChanged : Signal<Mine, bool>
    {
    }
}
