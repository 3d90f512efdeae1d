/*
 * Definitions hold a target Progress and a Gems amount, and produce a runtime task linked back to
 * themselves.
 */
namespace Fenradex.ProgressTasks.Domain
{
    public abstract class ProgressTaskData
    {
        public int Progress { get; set; }
        public int Gems { get; set; }

        protected internal abstract ProgressTask GenerateTask();
    }

    public abstract class ProgressTaskData<TTask> : ProgressTaskData
        where TTask : ProgressTask, new()
    {
        protected internal sealed override ProgressTask GenerateTask()
        {
            var task = new TTask();
            // The task reads its target through this link.
            task.TaskData = this;
            return task;
        }
    }
}
