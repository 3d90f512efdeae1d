/*
 * Button that opens a TownWindow, with all behaviour inherited from WindowOpener.
 */
using GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows;
using GalraLio.Shared.Ui.Components;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Components
{
    public class TownButton : WindowOpener<TownWindow>
    {
    }
}
