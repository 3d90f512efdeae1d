/*
 * Opens the map window with fresh default options, so the window builds its own town list and
 * skips the progression animation.
 */
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.Shared.Ui.Components;
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Components {
    public class MapButton : WindowOpener<MapWindow> {
        protected override IWindowOptions Options => new MapWindowOptions();
    }
}
