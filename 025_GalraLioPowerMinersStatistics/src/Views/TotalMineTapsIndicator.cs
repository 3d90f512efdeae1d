/*
 * Displays the mine tap count through Amount's string formatting. It reads the same counter as
 * TotalClicksOnMineIndicator, which prints it unformatted.
 */
using GalraLio.PowerMiners.Game.Miners.Views.Ui;
using GalraLio.PowerMiners.Statistics.Logic;
using GalraLio.Shared.Utils.Amounts;

namespace GalraLio.PowerMiners.Statistics.Views
{
    public class TotalMineTapsIndicator : StatisticsIndicator
    {
        [Inject] public IGameStatistics GameStatistics { get; set; }
        
        protected override string GetValue()
        {
            return ((Amount)GameStatistics.TotalMineTaps).ToString();
        }
    }
}
