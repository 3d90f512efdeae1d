/*
 * Runs a miner's tasks one at a time in list order. Initialize stores the miner and hooks Update
 * onto late update. Each Update starts the head task if needed, polls it, and once it reports
 * anything but Proceed removes it and either starts the next or raises BecomeEmpty. Only the head
 * task is ever started or aborted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.PowerMiners.Game.Miners.Views;
using LanvoVel.Shared.Strange;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Tasks
{
    public class MinerTasksQueue
    {
        [Inject] public strange.extensions.injector.api.IInjectionBinder Binder { get; set; }
        [Inject] public ICoroutineProvider Coroutiner { get; set; }
        [Inject] public IMinerViewProvider ViewProvider { get; set; }
        private List<MinerTask> tasks = new List<MinerTask>();
        private Miner miner;

        public event Action BecomeEmpty;

        private MinerTask TopTask => tasks.FirstOrDefault();

        private bool HasTasks => tasks.Any();

        public bool IsInitialized { get; private set; }

        public void Initialize(Miner miner)
        {
            this.miner = miner;
            StartProcessing();
            IsInitialized = true;
        }

        public void AddTasksAndStartNext(params MinerTask[] newTasks)
        {
            tasks.AddRange(newTasks);
            StartNextTask();
        }
        
        public void AddTasks(params MinerTask[] newTasks)
        {
            tasks.AddRange(newTasks);
        }

        private void StartNextTask()
        {
            // Guards against starting a running head twice, so AddTasksAndStartNext only appends
            // while a task is in progress.
            if (TopTask == null || TopTask.WasStarted)
                return;

            // Injection happens before Init and Start so the task's injected properties are set
            // when OnStart uses them.
            Binder.injector.Inject(TopTask, false);
            TopTask.Init(miner, ViewProvider.GetView(miner));
            TopTask.Start();
        }

        public void StartProcessing()
        {
            Coroutiner.PerformOnLateUpdate(UpdateRoutine);
        }

        public void StopProcessing()
        {
            Coroutiner.StopAction(UpdateRoutine);
        }

        private void UpdateRoutine()
        {
            Update(Time.deltaTime);
        }

        public void Reset()
        {
            TopTask?.Abort();
            tasks.Clear();
        }

        public void Update(float dt)
        {
            if (!HasTasks)
                return;

            if (!TopTask.WasStarted)
            {
                StartNextTask();
            }
            
            if (TopTask.Update(dt) == UpdateResult.Proceed)
                return;

            // Example: a completed PrepareWorkRoutineTask appends six tasks and is removed here,
            // and QuickMoveToMineTask starts at once; that one completes immediately but leaves
            // only on the next Update.
            tasks.RemoveAt(0);
            if (HasTasks)
            {
                StartNextTask();
            }
            else
            {
                BecomeEmpty?.Invoke();
            }
        }

        public bool TryGetTopmost<T>(out T topmost) where T : MinerTask
        {
            topmost = default(T);
            // Searches the whole list, so the match may be a queued task that has not started yet.
            T task = tasks.OfType<T>().FirstOrDefault();
            if (task == null)
            {
                return false;
            }
            topmost = task;
            return true;
        }
    }
}
