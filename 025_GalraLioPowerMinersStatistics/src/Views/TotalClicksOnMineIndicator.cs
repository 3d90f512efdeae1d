/*
 * Displays the mine tap count as a plain integer string, unlike TotalMineTapsIndicator, which
 * formats the same value through Amount.
 */
using GalraLio.PowerMiners.Game.Miners.Views.Ui;
using GalraLio.PowerMiners.Statistics.Logic;

namespace GalraLio.PowerMiners.Statistics.Views
{
    public class TotalClicksOnMineIndicator : StatisticsIndicator
    {
        [Inject] public IGameStatistics GameStatistics { get; set; }
        
        protected override string GetValue()
        {
            return GameStatistics.TotalMineTaps.ToString();
        }
    }
}
