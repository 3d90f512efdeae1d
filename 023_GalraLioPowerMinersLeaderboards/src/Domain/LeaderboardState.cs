/*
 * Leaderboard load status; Loading, as the first member, is the default value.
 */
namespace GalraLio.PowerMiners.Leaderboards.Domain
{
	public enum LeaderboardState
	{
		Loading,
		Loaded,
		NoConnection,
	}
}
