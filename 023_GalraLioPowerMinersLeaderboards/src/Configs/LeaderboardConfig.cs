/*
 * Remote-configured leaderboard settings, read under the "leaderboard" key: the refresh interval
 * in seconds and an unlock level.
 */
namespace GalraLio.PowerMiners.Leaderboards.Configs
{
	using Data.RemoteConfiguration;

	public sealed class LeaderboardConfig
	{
		[ConfigJsonProperty(Key = "leaderboard")]
		public LeaderBoardGeneralConfig General { get; set; }
	}

	public sealed class LeaderBoardGeneralConfig
	{
		public int RefreshFrequencyInSec { get; set; }
		public int UnlockLevel { get; set; }
	}
}
