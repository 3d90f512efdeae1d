/*
 * Abstract base that concrete splash screens implement; Splash finds one in the scene and drives
 * it.
 */
using System;
using UnityEngine;

namespace LanvoVel.Shared.Ui
{
    public abstract class SplashView : MonoBehaviour
    {
        public abstract void Init();
        public abstract void Show(Action onComplete, float duration);
        public abstract void Remove(Action onComplete, float duration);
    }
}
