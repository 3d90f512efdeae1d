/*
 * Immutable result of one provider fetch; the top players or the player may be null when the fetch
 * failed partway through.
 */
namespace GalraLio.PowerMiners.Leaderboards.Domain
{
	using System.Collections.Generic;

	public sealed class LeaderboardUpdateData
	{
		public readonly IEnumerable<LeaderboardItem> TopPlayers;
		public readonly LeaderboardItem Player;
		public readonly LeaderboardState State;

		public LeaderboardUpdateData(IEnumerable<LeaderboardItem> topPlayers, LeaderboardItem player, LeaderboardState state)
		{
			TopPlayers = topPlayers;
			Player = player;
			State = state;
		}
	}
}
