/*
 * Signal raised with the new scope when the current scope changes.
 */
namespace GalraLio.PowerMiners.Game.Miners.Parameters.Scopes
{
	public class ParametersScopeChanged : strange.extensions.signal.impl.Signal<GameParametersScope>
	{
	}
}
