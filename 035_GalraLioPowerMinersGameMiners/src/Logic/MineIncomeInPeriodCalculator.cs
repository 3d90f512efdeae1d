/*
 * Estimates the income that all mines would earn over a period. For each mine from the mines
 * manager, only as many miners as its capacity allows are counted, highest level first. Each
 * counted miner's per-second production is multiplied by the period's length in seconds.
 */
using System;
using System.Linq;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.PowerMiners.Game.Miners.Configs;

namespace GalraLio.PowerMiners.Game.Miners.Logic
{
    class MineIncomeInPeriodCalculator : IMineIncomeInPeriodCalculator
    {
        [Inject] public IMinesManager MinesManager { get; set; }
        [Inject] public MiningConfig Config { get; set; }

        public Amount CalculateIncomeIn(TimeSpan period)
        {
            double income = 0;

            var minesList = MinesManager.GetAllMines();
            foreach (var mine in minesList)
            {
                var capacity = mine.Config.GetCapacityOf(mine.MiningZone);

                var minersList = mine.Miners.OrderByDescending(t => t.Level).ToList();

                // Math.Min keeps GetRange in bounds when capacity exceeds the miner count. With
                // capacity 2 and miners at levels 5, 3 and 1, only the level 5 and level 3 miners
                // are counted.
                var workingMiners = minersList.GetRange(0, Math.Min(capacity, mine.Miners.Count));

                foreach (var miner in workingMiners)
                {
                    income += Config.ConfigForMiner(miner).ProductionPerSecond * period.TotalSeconds;
                }
            }

            return income;
        }
    }
}
