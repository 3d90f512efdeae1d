/*
 * A top notification that carries the name of a newly collected miner for its view.
 */
using GalraLio.PowerMiners.Views.Ui.TopNotifications;

namespace GalraLio.PowerMiners.Game.Miners.Collections.Views
{
    public class MinerCollectedNotification : TopNotification
    {
        public string MinerName { get; set; }
    }
}
