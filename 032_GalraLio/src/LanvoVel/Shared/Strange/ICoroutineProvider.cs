using System;
using System.Collections;
using UnityEngine;

namespace LanvoVel.Shared.Strange
{
    /// <summary>
    /// Runs coroutines and per-frame actions for objects that are not MonoBehaviours.
    /// </summary>
    public interface ICoroutineProvider
    {
        Coroutine StartCoroutine(IEnumerator routine);
        void StopCoroutine(Coroutine coroutine);
        void PerformOnUpdate(Action routine);
        void PerformOnLateUpdate(Action routine);
        void StopAction(Action action);
    }
}
