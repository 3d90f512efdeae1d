/*
 * Options for MapWindow: town view models to show instead of the towns manager's, and whether to
 * animate progress.
 */
using System.Collections.Generic;
using GalraLio.PowerMiners.Game.Towns.Views;
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows {
    public class MapWindowOptions: IWindowOptions {
        public List<TownViewModel> ViewModels { get; set; }
        public bool AnimateOpening { get; set; }
    }
}
