/*
 * Snapshot of a task's changing state: progress count and claim flag.
 */
namespace Fenradex.ProgressTasks.Domain
{
    public sealed class ProgressTaskSaveData
    {
        public int ProgressDone { get; set; }
        public bool Claimed { get; set; }
    }
}
