/*
 * Contract computing an income amount for a given time period.
 */
using System;
using GalraLio.Shared.Utils.Amounts;

namespace GalraLio.PowerMiners.Game.Miners.Logic
{
    public interface IMineIncomeInPeriodCalculator
    {
        Amount CalculateIncomeIn(TimeSpan period);
    }
}
