/*
 * Displays the total merge count as a plain integer string, read from the shared statistics on
 * each GetValue call.
 */
using GalraLio.PowerMiners.Game.Miners.Views.Ui;
using GalraLio.PowerMiners.Statistics.Logic;

namespace GalraLio.PowerMiners.Statistics.Views
{
    public class TotalMergesIndicator : StatisticsIndicator
    {
        [Inject] public IGameStatistics GameStatistics { get; set; }
        
        protected override string GetValue()
        {
            return GameStatistics.TotalMerges.ToString();
        }
    }
}
