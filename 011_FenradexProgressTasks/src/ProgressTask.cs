/*
 * Runtime tasks count progress toward the target in their linked definition, raising
 * ProgressUpdated on each step and Finished once the target is reached.
 */
using System;
using Fenradex.ProgressTasks.Domain;

namespace Fenradex.ProgressTasks
{
    public abstract class ProgressTask
    {
        public abstract bool CanStarted { get; }
        public string Id { get; internal set; }

        public int Progress { get; internal set; }

        public bool Claimed { get; internal set; }

        /// <summary>
        /// A null target makes this lifted comparison false, so an unlinked task never counts as
        /// finished.
        /// </summary>
        public bool IsFinished => Progress >= TaskData?.Progress;

        internal ProgressTaskData TaskData { get; set; }

        protected internal virtual void Subscribe() { }

        protected internal virtual void UnSubscribe()
        {
            ProgressUpdated = null;
            Finished = null;
        }

        public event Action<ProgressTask> ProgressUpdated;
        public event Action<ProgressTask> Finished;

        protected void IncrementProgress()
        {
            // With a target of 3, the third call raises ProgressUpdated and then Finished, and
            // later calls do nothing.
            if (IsFinished)
                return;

            if (!IsFinished)
            {
                Progress++;
                ProgressUpdated?.Invoke(this);
            }

            if (IsFinished)
                Finished?.Invoke(this);
        }

        protected internal virtual void GiveToPlayer()
        {
            Claimed = true;
        }
    }

    public abstract class ProgressTask<TTaskData> : ProgressTask
        where TTaskData : ProgressTaskData, new()
    {
        /// <summary>
        /// Cached on first access, and null while TaskData is of another type.
        /// </summary>
        protected TTaskData Data => data ?? (data = TaskData as TTaskData);

        TTaskData data;
    }
}
