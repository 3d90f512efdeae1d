/*
 * Scopes decide where parameter modifiers hold; the shared Global scope counts as active at all
 * times.
 */
using System;

namespace GalraLio.PowerMiners.Game.Miners.Parameters.Scopes
{
	public abstract class GameParametersScope
	{
		public static GameParametersScope Global { get; private set; } = new GlobalParametersScope();
		private readonly Func<GameParametersScope> currentScopeFetcher;
		/// <summary>
		/// Active when the fetcher reports this scope as current, or when it is Global.
		/// </summary>
		public bool IsActive => currentScopeFetcher() == this || this == Global;

		protected GameParametersScope(Func<GameParametersScope> currentScopeFetcher)
		{
			this.currentScopeFetcher = currentScopeFetcher;
		}
	}

	public class GlobalParametersScope : GameParametersScope
	{
		/// <summary>
		/// Its fetcher returns null, so Global is active only through the Global check in IsActive.
		/// </summary>
		public GlobalParametersScope() : base(()=>null)
		{
		}
	}
	
}
