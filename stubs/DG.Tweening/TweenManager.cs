// Plain stand-in for DOTween's tween manager: keeps the running tweens and steps them once per frame from a
// hidden MonoBehaviour ("[DOTween]", DontDestroyOnLoad) created on first use.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent driver;

        internal static IEnumerable<Tween> Active
        {
            get { return tweens.ToArray(); }
        }

        internal static void Add(Tween t)
        {
            EnsureDriver();
            if (!tweens.Contains(t))
                tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        /// <summary>Steps every running tween; tweens created during the step start on the next frame.</summary>
        internal static void Update(float deltaTime, float unscaledDeltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.sequenceParent != null) continue;
                if (t.TargetDestroyed())
                {
                    // Safe mode: a tween whose target was destroyed is dropped without callbacks.
                    t.active = false;
                    tweens.Remove(t);
                    continue;
                }
                t.Step((t.ignoreTimeScale ? unscaledDeltaTime : deltaTime) * t.timeScale);
            }
        }

        private static void EnsureDriver()
        {
            if (driver != null) return;
            // A driver destroyed by a world reset leaves its tweens behind; they belong to that world.
            tweens.Clear();
            var go = new GameObject("[DOTween]");
            Object.DontDestroyOnLoad(go);
            driver = go.AddComponent<DOTweenComponent>();
        }
    }

    /// <summary>Hidden component that drives the tweens from the frame loop.</summary>
    public sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }
}
