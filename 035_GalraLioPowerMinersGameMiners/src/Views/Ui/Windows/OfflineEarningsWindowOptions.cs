/*
 * Data for OfflineEarningsWindow: the currency earned while away (null pays nothing), the time
 * away and the bonus percent.
 */
using System;
using GalraLio.MyGym.Logic.Currencies;
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{
    public class OfflineEarningsWindowOptions : IWindowOptions
    {
        public ICurrency Earned { get; set; }

        public TimeSpan OfflineTime { get; set; }

        /// <summary>
        /// Percent above the usual offline productivity.
        /// </summary>
        public int ExtraProductivity { get; set; }
    }
}
