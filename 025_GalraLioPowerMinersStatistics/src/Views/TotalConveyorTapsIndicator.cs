/*
 * Displays the conveyor tap count, converting the int to Amount first so that Amount's string
 * formatting applies instead of the plain integer form.
 */
using GalraLio.PowerMiners.Game.Miners.Views.Ui;
using GalraLio.PowerMiners.Statistics.Logic;
using GalraLio.Shared.Utils.Amounts;

namespace GalraLio.PowerMiners.Statistics.Views
{
    public class TotalConveyorTapsIndicator : StatisticsIndicator
    {
        [Inject] public IGameStatistics GameStatistics { get; set; }
        
        protected override string GetValue()
        {
            return ((Amount)GameStatistics.TotalConveyorTaps).ToString();
        }
    }
}
