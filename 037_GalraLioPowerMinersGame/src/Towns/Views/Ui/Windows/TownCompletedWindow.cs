/*
 * An empty window type, registered under its window name.
 */
using LanvoVel.Shared.Ui.Windows;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows
{
    [WindowMeta("TownCompletedWindow")]
    public class TownCompletedWindow:LanvoVel.Shared.Ui.Window
    {
    }
}
