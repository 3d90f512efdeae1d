// Plain stand-in for DOTween's shortcut extension methods (DOMove, DOScale, DOFade, DOValue, DOKill, ...) on the
// Unity components the game animates. Each one creates a tween whose target is the component.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// The snapping arguments are never read here; in DOTween a true value rounds the tweened
    /// values to whole numbers.
    /// </summary>
    public static class ShortcutExtensions
    {
        // ---- Transform ----

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.localPosition.x, x =>
            {
                var p = target.localPosition;
                target.localPosition = new Vector3(x, p.y, p.z);
            }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.localPosition.y, y =>
            {
                var p = target.localPosition;
                target.localPosition = new Vector3(p.x, y, p.z);
            }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector3Tween(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathType, pathMode, resolution and gizmoColor are never read, so every path runs as
            // straight segments, while DOTween curves it through the points for CatmullRom.
            var t = new PathTweener(() => target.position, v => target.position = v, path, duration);
            t.target = target;
            return DOTween.Register(t);
        }

        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            var t = new PathTweener(() => target.localPosition, v => target.localPosition = v, path, duration);
            t.target = target;
            return DOTween.Register(t);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            // vibrato and randomness are never read, and the offset is drawn again at random, in x
            // and y only, on every step, while DOTween uses vibrato to set how many shakes happen.
            var t = new ShakeTweener(() => target.localPosition, v => target.localPosition = v, duration, strength, fadeOut);
            t.target = target;
            t.easeType = Ease.Linear;
            return DOTween.Register(t);
        }

        // ---- RectTransform ----

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.anchoredPosition.y, y =>
            {
                var p = target.anchoredPosition;
                target.anchoredPosition = new Vector2(p.x, y);
            }, endValue, duration);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            var t = new ValueTweener<Vector2>(() => target.sizeDelta, v => target.sizeDelta = v, endValue, duration,
                Vector2.LerpUnclamped, (a, b) => a + b);
            t.target = target;
            return DOTween.Register(t);
        }

        // ---- CanvasGroup / UI ----

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return FloatTween(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.value, v => target.value = v, endValue, duration);
        }

        // ---- Any component ----

        /// <summary>Kills every tween whose target is <paramref name="target"/>; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        private static Tweener FloatTween(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            var t = new ValueTweener<float>(getter, setter, endValue, duration, (a, b, f) => a + (b - a) * f, (a, b) => a + b);
            t.target = target;
            return DOTween.Register(t);
        }

        private static Tweener Vector3Tween(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            var t = new ValueTweener<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);
            t.target = target;
            return DOTween.Register(t);
        }
    }
}
