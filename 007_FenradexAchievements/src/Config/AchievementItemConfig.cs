/*
 * Config entry for one achievement: id, sort order and its ordered task chain.
 */
namespace Fenradex.Achievements.Config
{
	using Fenradex.ProgressTasks.Domain;

	public sealed class AchievementItemConfig
	{
		public string                   Id    { get; set; }
		public int                      Order { get; set; }
		public ProgressTaskData[] Tasks { get; set; }
	}
}
