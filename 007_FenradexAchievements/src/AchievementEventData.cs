/*
 * Payload identifying an achievement and how many of its tasks are claimed.
 */
namespace Fenradex.Achievements
{
	public class AchievementEventData
	{
		public string Id           { get; set; }
		public int    CurrentLevel { get; set; }
	}
}
