/*
 * Helpers that read an item's completion state and copy it into signal payloads.
 */
namespace Fenradex.Achievements
{
	public static class AchievementExtensions
	{
		public static bool IsFinished(this AchievementItem item)
		{
			// A null item compares null with null and so counts as finished; otherwise finished
			// means every task has been claimed.
			return item?.CurrentLevel == item?.MaxLevel;
		}

		public static bool IsCompletedCurrentTask(this AchievementItem item)
		{
			return item?.CurrentTask?.IsFinished ?? false;
		}

		public static AchievementEventData ToEventData(this AchievementItem item)
		{
			return new AchievementEventData {Id = item.Id, CurrentLevel = item.CurrentLevel};
		}

		public static AchievementClaimedEventData ToClaimedEventData(this AchievementItem item)
		{
			return new AchievementClaimedEventData
			{
				Id           = item.Id,
				CurrentLevel = item.CurrentLevel,
				GemsReceived = item.CurrentTask.TaskData.Gems
			};
		}
	}
}
