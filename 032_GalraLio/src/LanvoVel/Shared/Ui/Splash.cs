/*
 * Wraps the scene's SplashView: Init finds it, then Show and Remove forward their callback and
 * duration to it, so Init must run first.
 */
using System;
using LanvoVel.Shared.Strange;
using Object = UnityEngine.Object;

namespace LanvoVel.Shared.Ui
{
    [Implements]
    public class Splash 
    {
        private SplashView view;

        public void Init()
        {
            view = Object.FindObjectOfType<SplashView>();
            view.Init();
        }


        public void Show(float duration = 0.4f) => Show(() => {}, duration);
        public void Show(Action onComplete, float duration = 0.4f)
        {
            view.Show(onComplete, duration);
        }

        public void Remove(float duration = 0.8f) => Remove(() => {}, duration);
        public void Remove(Action onComplete, float duration = 0.9f)
        {
            view.Remove(onComplete, duration);
        }
    }
}
