/*
 * Has no members of its own; its behaviour comes entirely from WindowOpener closed over
 * SettingsWindow.
 */
using GalraLio.Shared.Ui.Components;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{
	public class SettingsButton : WindowOpener<SettingsWindow>
	{
		
	}
}
