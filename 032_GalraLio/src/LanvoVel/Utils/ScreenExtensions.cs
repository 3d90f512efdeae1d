using UnityEngine;

namespace LanvoVel.Utils
{
    /// <summary>
    /// Conversions between world, screen and canvas points.
    /// </summary>
    public static class ScreenExtensions
    {
        /// <summary>
        /// The screen point of a world position, seen by the main camera.
        /// </summary>
        public static Vector2 ToScreenPoint(this Vector3 worldPosition)
        {
            return Camera.main.WorldToScreenPoint(worldPosition);
        }

        /// <summary>
        /// The screen point in the local space of the object's RectTransform, for placing children
        /// under it.
        /// </summary>
        public static Vector2 CanvasPoint(this GameObject gameObject, Vector2 screenPoint)
        {
            return gameObject.GetComponent<RectTransform>().ScreenPointToLocalPoint(screenPoint);
        }

        /// <summary>
        /// The screen point in the rect's local space; the canvas camera is used unless the canvas
        /// draws as an overlay.
        /// </summary>
        public static Vector2 ScreenPointToLocalPoint(this RectTransform rect, Vector2 screenPoint)
        {
            var canvas = rect.GetComponentInParent<Canvas>();
            var camera = canvas && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, screenPoint, camera, out var point);
            return point;
        }
    }
}
