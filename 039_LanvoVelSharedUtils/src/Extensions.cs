using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace LanvoVel.Shared.Utils
{
    public static class Extensions
    {
        /// <summary>
        /// Runs the action on the next frame through a coroutine of the given behaviour.
        /// </summary>
        public static void ExecuteInNextFrame(this MonoBehaviour behaviour, Action action)
        {
            behaviour.StartCoroutine(NextFrame(action));
        }

        private static IEnumerator NextFrame(Action action)
        {
            yield return null;
            action?.Invoke();
        }

        /// <summary>
        /// Fades the group to opaque from its current alpha; it takes raycasts again.
        /// </summary>
        public static Tween FadeIn(this CanvasGroup group, float duration)
        {
            group.blocksRaycasts = true;
            return group.DOFade(1f, duration);
        }

        /// <summary>
        /// Fades the group to transparent from its current alpha; it stops taking raycasts.
        /// </summary>
        public static Tween FadeOut(this CanvasGroup group, float duration)
        {
            group.blocksRaycasts = false;
            return group.DOFade(0f, duration);
        }

        /// <summary>
        /// Sets the uniform scale, swells it by strength (a share of scale) and brings it back,
        /// over duration seconds in all.
        /// </summary>
        public static Tween Punch(this Transform transform, float scale, float strength, float duration = 0.2f)
        {
            transform.DOKill(true);
            transform.localScale = Vector3.one * scale;
            return DOTween.Sequence()
                .Append(transform.DOScale(scale * (1f + strength), duration / 2))
                .Append(transform.DOScale(scale, duration / 2));
        }

        /// <summary>
        /// A random value between x and y.
        /// </summary>
        public static float FromRange(this Vector2 range)
        {
            return UnityEngine.Random.Range(range.x, range.y);
        }

        /// <summary>
        /// The first T on, or above, the topmost UI element under the screen point; null when none.
        /// </summary>
        public static T GetComponentInUi<T>(this Vector2 screenPoint) where T : class
        {
            return RaycastUi(screenPoint)
                .Select(hit => hit.GetComponentInParent<T>())
                .FirstOrDefault(component => component != null);
        }

        /// <summary>
        /// Every T on, or above, the UI elements under the screen point, topmost first.
        /// </summary>
        public static List<T> GetComponentsInUi<T>(this Vector2 screenPoint) where T : class
        {
            return RaycastUi(screenPoint)
                .Select(hit => hit.GetComponentInParent<T>())
                .Where(component => component != null)
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// Every T on the UI elements under the screen point and on their parents, the covered
        /// ones included.
        /// </summary>
        public static T[] GetTouchedThroughComponent<T>(this Vector3 screenPoint) where T : class
        {
            return RaycastUi(screenPoint)
                .SelectMany(hit => hit.GetComponentsInParent<T>())
                .Distinct()
                .ToArray();
        }

        /// <summary>
        /// Every T on the scene objects (2D colliders) under the screen point and on their parents.
        /// </summary>
        public static T[] GetTouchedComponentsInParent<T>(this Vector3 screenPoint) where T : class
        {
            var camera = Camera.main;
            if (!camera)
                return new T[0];

            Vector2 worldPoint = camera.ScreenToWorldPoint(screenPoint);
            return Physics2D.RaycastAll(worldPoint, Vector2.zero)
                .Where(hit => hit.collider)
                .SelectMany(hit => hit.collider.GetComponentsInParent<T>())
                .Distinct()
                .ToArray();
        }

        /// <summary>
        /// The component's transform as a RectTransform (UI objects only).
        /// </summary>
        public static RectTransform rectTransform(this Component component)
        {
            return (RectTransform) component.transform;
        }

        /// <summary>
        /// The value moved at random by up to spread of itself either way: 10 with spread 0.2
        /// gives 8 to 12.
        /// </summary>
        public static float Randomize(this float value, float spread)
        {
            return value * (1f + UnityEngine.Random.Range(-spread, spread));
        }

        public static T RandomElement<T>(this IList<T> list)
        {
            return list[UnityEngine.Random.Range(0, list.Count)];
        }

        /// <summary>
        /// Picks with the given generator, so a seeded generator repeats its picks.
        /// </summary>
        public static T RandomElement<T>(this IList<T> list, System.Random random)
        {
            return list[random.Next(list.Count)];
        }

        /// <summary>
        /// The scene objects (2D colliders) at the world point, nearest to it first.
        /// </summary>
        public static List<GameObject> GetSortedTouchedListByWorldPoint(this Vector3 worldPoint)
        {
            return Physics2D.RaycastAll(worldPoint, Vector2.zero)
                .Where(hit => hit.collider)
                .Select(hit => hit.collider.gameObject)
                .Distinct()
                .OrderBy(go => (go.transform.position - worldPoint).sqrMagnitude)
                .ToList();
        }

        private static IEnumerable<GameObject> RaycastUi(Vector2 screenPoint)
        {
            var eventSystem = EventSystem.current;
            if (!eventSystem)
                return Enumerable.Empty<GameObject>();

            var results = new List<RaycastResult>();
            eventSystem.RaycastAll(new PointerEventData(eventSystem) { position = screenPoint }, results);
            return results.Select(result => result.gameObject).Where(go => go);
        }
    }
}
