/*
 * Signal whose listeners receive a single int value.
 */
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Game.Miners
{
	public class MineLevelUpgraded : Signal<int>
	{
	}
}
