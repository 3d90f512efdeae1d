using System;
using System.Collections;
using LanvoVel.Shared.Ui;
using UnityEngine;

namespace LanvoVel.Fairychef.Strange.Components.Splash
{
    /// <summary>
    /// The splash screen of the first scene: it covers the screen from the start, fades in when
    /// shown again (before a reload) and fades out when removed, then calls back. Kept across scene
    /// loads, like the root it belongs to.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class FadingSplashView : SplashView
    {
        private CanvasGroup canvasGroup;
        private Coroutine fading;

        public override void Init()
        {
            DontDestroyOnLoad(gameObject);
            canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.alpha = 1f;
            canvasGroup.blocksRaycasts = true;
        }

        public override void Show(Action onComplete, float duration)
        {
            gameObject.SetActive(true);
            canvasGroup.blocksRaycasts = true;
            FadeTo(1f, duration, onComplete);
        }

        public override void Remove(Action onComplete, float duration)
        {
            FadeTo(0f, duration, () =>
            {
                canvasGroup.blocksRaycasts = false;
                onComplete();
            });
        }

        /// <summary>
        /// A fade in progress is replaced; its callback is not lost but called at once.
        /// </summary>
        private void FadeTo(float alpha, float duration, Action onComplete)
        {
            if (fading != null)
            {
                StopCoroutine(fading);
                fading = null;
                pendingCallback?.Invoke();
            }

            pendingCallback = onComplete;
            fading = StartCoroutine(Fade(alpha, duration));
        }

        private Action pendingCallback;

        private IEnumerator Fade(float target, float duration)
        {
            float start = canvasGroup.alpha;
            for (float time = 0f; time < duration; time += Time.unscaledDeltaTime)
            {
                canvasGroup.alpha = Mathf.Lerp(start, target, time / duration);
                yield return null;
            }

            canvasGroup.alpha = target;
            fading = null;

            Action callback = pendingCallback;
            pendingCallback = null;
            callback?.Invoke();
        }
    }
}
