/*
 * Subclass of WindowOpener bound to SettingsWindow, adding no members of its own.
 */
using GalraLio.Shared.Ui.Components;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using LanvoVel.Shared.Ui.Windows;

namespace LanvoVel.FrameClient._Root.Scripts.Shared.Ui.Components
{
    public class SettingsButton : WindowOpener<SettingsWindow> { }
}
