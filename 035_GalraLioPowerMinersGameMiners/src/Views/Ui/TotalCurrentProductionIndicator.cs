/*
 * Reports combined income across all mines as text by adding each mine's production capped by its
 * conveyor throughput; for example, mines giving min(12, 10) and min(4, 6) yield 14 followed by
 * "/s". Because the sum starts from zero, an empty mine list produces the zero amount.
 */
using System;
using GalraLio.PowerMiners.Game.Miners.Views.Ui;
using GalraLio.Shared.Utils.Amounts;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui {
    public class TotalCurrentProductionIndicator : StatisticsIndicator {
        [Inject]
        public IMinesManager MinesManager { get; set; }


        protected override string GetValue() {
            Amount productionPerSecond = (Amount) 0d;
            foreach (Mine mine in MinesManager.GetAllMines()) {
                Amount currentProduction = mine.MiningZone.CalculateCurrentProduction();
                double conveyorPower = mine.Conveyor.ProductionPerSecond;

                productionPerSecond += (Amount) Math.Min((double) currentProduction, conveyorPower);
            }

            return $"{productionPerSecond}/s";
        }
    }
}
