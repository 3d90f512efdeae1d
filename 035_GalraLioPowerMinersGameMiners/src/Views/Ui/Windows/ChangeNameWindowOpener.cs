/*
 * Specializes WindowOpener for ChangeNameWindow and adds no members.
 */
using GalraLio.Shared.Ui.Components;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{
    sealed class ChangeNameWindowOpener : WindowOpener<ChangeNameWindow>
    {
    }
}
