/*
 * ILeaderboard exposes the cached leaderboard view, and ILeaderboardProvider fetches fresh data
 * for a leaderboard by name.
 */
namespace GalraLio.PowerMiners.Leaderboards
{
	using Domain;
	using System.Collections.Generic;
	using System.Threading.Tasks;

	public interface ILeaderboard
	{
		IEnumerable<LeaderboardItem> TopPlayers { get; }

		LeaderboardItem Player { get; }

		LeaderboardState State { get; }

		void Init();
	}

	public interface ILeaderboardProvider
	{
		Task<LeaderboardUpdateData> UpdateLeaderboard(string name);
	}
}
