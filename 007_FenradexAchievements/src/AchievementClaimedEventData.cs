/*
 * Adds the claimed task's gem reward to the shared achievement payload.
 */
namespace Fenradex.Achievements
{
	public sealed class AchievementClaimedEventData : AchievementEventData
	{
		public int GemsReceived { get; set; }
	}
}
