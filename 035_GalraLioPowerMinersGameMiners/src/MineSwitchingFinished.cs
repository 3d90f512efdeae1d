/*
 * Signal carrying the new current Mine, sent by SwitchMine after that mine has started.
 */
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Game.Miners
{
	public class MineSwitchingFinished : Signal<Mine>
	{
	}
}
