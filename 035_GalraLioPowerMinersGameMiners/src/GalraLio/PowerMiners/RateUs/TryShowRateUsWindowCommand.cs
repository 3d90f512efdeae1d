/*
 * Opens the rate-us popup at one point only: when the current mine is the first mine and its
 * highest merged level is exactly 12.
 */
using GalraLio.PowerMiners.Game.Miners;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;

namespace GalraLio.PowerMiners.RateUs
{
    public class TryShowRateUsWindowCommand : strange.extensions.command.impl.Command
    {
        private const int Level = 12;

        [Inject]
        public UiBuilder UiBuilder { get; set; }
        
        [Inject]
        public IMinesManager MinesManager { get; set; }

        public override void Execute()
        {
            var mine = this.MinesManager.GetCurrentMine();

            if (!mine.IsFirst())
            {
                return;
            }

            // Exact equality. A mine already past 12, for example at 13, never shows the window.
            if (mine.MergedMaximum != Level)
            {
                return;
            }

            // The command stays alive until the window's Closed event calls Release.
            this.Retain();

            this.UiBuilder.CreateWindow<RateUsWindow>(UiRootType.Popup).Closed += this.Release;
        }
    }
}
