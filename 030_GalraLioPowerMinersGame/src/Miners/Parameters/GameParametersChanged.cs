/*
 * Signal carrying the modifier that changed game parameters.
 */
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Game.Miners.Parameters
{
	public class GameParametersChanged : Signal<IGameParameterModifier>
	{
	}
}
