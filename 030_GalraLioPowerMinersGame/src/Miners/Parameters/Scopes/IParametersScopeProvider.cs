/*
 * Contract for reading the current parameter scope and finding an object's scope.
 */
namespace GalraLio.PowerMiners.Game.Miners.Parameters.Scopes
{
	public interface IParametersScopeProvider
	{
		GameParametersScope CurrentScope { get; }
		GameParametersScope GetScopeFor<T>(T scopeObject);
	}
}
