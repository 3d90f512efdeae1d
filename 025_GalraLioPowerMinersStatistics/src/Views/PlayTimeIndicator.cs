/*
 * Displays the time elapsed since the statistics save was created, formatted by the localization
 * library's readable-duration helper.
 */
using Fenradex.Localization;
using GalraLio.PowerMiners.Game.Miners.Views.Ui;
using GalraLio.PowerMiners.Statistics.Logic;

namespace GalraLio.PowerMiners.Statistics.Views
{
    public class PlayTimeIndicator : StatisticsIndicator
    {
        [Inject] public IGameStatistics GameStatistics { get; set; }
        
        protected override string GetValue()
        {
            return GameStatistics.TotalSpentTime.ToReadableFormat(false, false);
        }
    }
}
