/*
 * Holds one leaderboard row whose readonly fields are set only by the constructor.
 * LeaderboardWindow treats Position as a zero-based index into its list, and the views add one
 * before showing a rank.
 */
namespace GalraLio.PowerMiners.Leaderboards
{
    public sealed class LeaderboardItem
    {
        public readonly string Id;
        public readonly int Position;
        public readonly double Score;
        public readonly string PlayerName;
        public readonly string SocialNetworkId;

        public LeaderboardItem(string id, int position, double score, string playerName, string socialNetworkId)
        {
            Id = id;
            Position = position;
            Score = score;
            PlayerName = playerName;
            SocialNetworkId = socialNetworkId;
        }
    }
}
