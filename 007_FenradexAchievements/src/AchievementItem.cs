/*
 * Runtime model of one achievement: an ordered chain of tasks built from config, where each
 * claimed task raises the level by one. The current task is the first unclaimed one, and the
 * displayed progress, target, description and reward all read from it.
 */
namespace Fenradex.Achievements
{
	using System.Collections.Generic;
	using System.Linq;
	using Fenradex.Achievements.Config;
	using Fenradex.ProgressTasks.Domain;

	public sealed class AchievementItem
	{
		internal List<AchievementTask> Tasks { get; } = new List<AchievementTask>();

		internal AchievementItem(AchievementItemConfig config)
		{
			Id    = config.Id;
			Order = config.Order;

			// Config entries whose generated task is not an AchievementTask are skipped, so
			// MaxLevel can be lower than the config's task count.
			foreach (ProgressTaskData taskData in config.Tasks)
				if (taskData.GenerateTask() is AchievementTask task)
					Tasks.Add(task);
		}

		/// <summary>
		/// Once every task is claimed this falls back to the last task, so a finished achievement
		/// still shows its final values.
		/// </summary>
		internal AchievementTask CurrentTask => Tasks?.FirstOrDefault(t => !t.Claimed) ?? Tasks?.Last();

		public string Id       { get; }
		public int    Order    { get; }
		public bool   Unlocked => CurrentTask?.CanStarted ?? false;

		public int CurrentLevel => Tasks?.Sum(t => t.Claimed ? 1 : 0) ?? 0;
		public int MaxLevel     => Tasks?.Count               ?? 0;

		public int ActionsForCurrentLevel => CurrentTask?.TaskData.Progress ?? 0;
		public int CurrentActions         => CurrentTask?.Progress          ?? 0;

		public string Description       => CurrentTask?.GenerateDescription() ?? string.Empty;
		public string RewardDescription => $"x{CurrentTask?.TaskData.Gems ?? 0}";

		/// <summary>
		/// Example: three tasks, two claimed, third finished gives level 2 of 3, so it is
		/// claimable; after that claim the level equals the max and this turns false.
		/// </summary>
		public bool ReadyToClaim => this.IsCompletedCurrentTask() && !this.IsFinished();
	}
}
