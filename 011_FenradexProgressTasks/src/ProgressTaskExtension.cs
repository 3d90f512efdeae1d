/*
 * Copies a task's progress and claim flag into save data, leaving out its Id and definition.
 */
using Fenradex.ProgressTasks.Domain;

namespace Fenradex.ProgressTasks
{
    internal static class ProgressTaskExtension
    {
        internal static ProgressTaskSaveData ToSaveData(this ProgressTask task)
            => new ProgressTaskSaveData
            {
                ProgressDone = task.Progress,
                Claimed = task.Claimed
            };
    }
}
