/*
 * Time window during which a modifier holds in a scope, with a callback for its end.
 */
using System;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;

namespace GalraLio.PowerMiners.Game.Miners.Parameters
{
	public class ModifierTimelineSegment
	{
		public IGameParameterModifier Modifier { get; set; }
		public GameParametersScope Scope { get; set; }
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		public Action CompletionCallback { get; set; }

		/// <summary>
		/// Both ends count as inside, so a point equal to Start or End is contained.
		/// </summary>
		public bool Contains(DateTime point) => Start <= point && End >= point;
	}
}
