/*
 * Base for achievement tasks: adds a description hook to ProgressTask and a typed view of its task
 * data.
 */
namespace Fenradex.Achievements
{
	using Fenradex.ProgressTasks;
	using Fenradex.ProgressTasks.Domain;

	public abstract class AchievementTask : ProgressTask
	{
		protected internal abstract string GenerateDescription();
	}

	public abstract class AchievementTask<TTaskData> : AchievementTask where TTaskData : ProgressTaskData, new()
	{
		private TTaskData data;

		/// <summary>
		/// The cast is cached; if TaskData is not a TTaskData it stays null.
		/// </summary>
		protected TTaskData Data => data ?? (data = TaskData as TTaskData);
	}
}
