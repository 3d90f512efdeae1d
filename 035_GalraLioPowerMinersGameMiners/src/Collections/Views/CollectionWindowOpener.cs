/*
 * Opens the collection window through the shared window-opener base and adds nothing of its own.
 */
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.Shared.Ui.Components;
using GalraLio.Shared.Ui;

namespace GalraLio.PowerMiners.Game.Miners.Collections.Views
{
    public class CollectionWindowOpener : WindowOpener<CollectionWindow>
    {
        
    }
}
