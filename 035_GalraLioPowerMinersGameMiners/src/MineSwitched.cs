/*
 * Signal carrying the Mine that SwitchMine has just made current, sent before that mine starts.
 */
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Game.Miners
{
	public class MineSwitched : Signal<Mine>
	{
	}
}
