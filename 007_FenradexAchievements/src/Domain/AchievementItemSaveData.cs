/*
 * Saved state of one achievement, with tasks stored by position in the chain.
 */
namespace Fenradex.Achievements.Domain
{
	using Fenradex.ProgressTasks.Domain;

	public sealed class AchievementItemSaveData
	{
		public string                   Id    { get; set; }
		public ProgressTaskSaveData[] Tasks { get; set; }
	}
}
