/*
 * Hosts coroutines and per-frame callbacks for the context as a MonoBehaviour. Actions registered
 * with PerformOnUpdate or PerformOnLateUpdate run every frame until StopAction removes them.
 * Enqueue may be called from other threads: items are queued under a lock and started as
 * coroutines during the next Update, so their code runs on Unity's main thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using strange.extensions.context.impl;
using GalraLio.Utils;
using LanvoVel.Shared.Strange;
using UnityEngine;
using Object = System.Object;

namespace GalraLio.MyGym.Core.Strange
{
    public class CoroutinerContextView : ContextView, ICoroutineProvider, IMainThreadDispatcher
    {
        private readonly List<Action> updateActions = new List<Action>();
        private readonly List<Action> lateUpdateActions = new List<Action>();
        private readonly Queue<IEnumerator> executionQueue = new Queue<IEnumerator>();

        public CoroutinerContextView()
        {
        }

        Coroutine ICoroutineProvider.StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine);
        }

        void ICoroutineProvider.StopCoroutine(Coroutine coroutine)
        {
            StopCoroutine(coroutine);
        }

        public void PerformOnUpdate(Action routine)
        {
            updateActions.Add(routine);
        }

        public void PerformOnLateUpdate(Action routine)
        {
            lateUpdateActions.Add(routine);
        }

        /// <summary>
        /// Removes one matching registration from each list, so an action registered twice needs
        /// two calls.
        /// </summary>
        public void StopAction(Action action)
        {
            updateActions.Remove(action);
            lateUpdateActions.Remove(action);
        }

        public void DelayedInvoke(Action action, float delay = 0.0f)
        {
            StartCoroutine(DelayedInvokeCoroutine(action, delay));
        }

        [UsedImplicitly]
        public void Update()
        {
            // Iterating a copy lets a callback add or remove actions, itself included, without
            // breaking the loop; those changes take effect next frame.
            foreach (var action in updateActions.ToArray())
            {
                action.Invoke();
            }

            lock (executionQueue)
            {
                while (executionQueue.Count > 0)
                {
                    StartCoroutine(executionQueue.Dequeue());
                }
            }
        }

        [UsedImplicitly]
        public void LateUpdate()
        {
            foreach (var action in lateUpdateActions.ToArray())
            {
                action.Invoke();
            }
        }

        private IEnumerator DelayedInvokeCoroutine(Action action, float delay)
        {
            if (delay > 0.0f)
            {
                yield return new WaitForSeconds(delay);
            }
            else
            {
                // With no positive delay, the action still waits one frame rather than running
                // inside the caller.
                yield return null;
            }

            action?.Invoke();
        }


        public void Enqueue(IEnumerator action)
        {
            lock (executionQueue)
            {
                executionQueue.Enqueue(action);
            }
        }

        public void Enqueue(Action action)
        {
            Enqueue(ActionWrapper(action));
        }

        /// <summary>
        /// StartCoroutine steps the iterator at once, so the action runs inside the Update that
        /// dequeues it.
        /// </summary>
        private IEnumerator ActionWrapper(Action a)
        {
            a();
            yield return null;
        }
    }
}
