/*
 * Surrounds a rectangle with four colored side panels, plus a center panel placed over the
 * rectangle itself. Callers pass either a RectTransform, which is converted through the main
 * camera into the root's local units, or a center already in those units. BlockAll uses a zero
 * rectangle so the right panel covers the whole root. DisableFocus hides the root.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace GalraLio.PowerMiners.Tutorial.Views
{
    public class FocusTargeter : MonoBehaviour
    {
        [SerializeField, EditorAssigned] private GameObject root;
        [SerializeField, EditorAssigned, Header("Side panels")] private RectTransform left;
        [SerializeField, EditorAssigned] private RectTransform right;
        [SerializeField, EditorAssigned] private RectTransform up;
        [SerializeField, EditorAssigned] private RectTransform bottom;
        [SerializeField, EditorAssigned] private RectTransform centerPanel;

        [SerializeField, EditorAssigned, Header("Options")] private Color mainColor;
        [SerializeField, EditorAssigned] private Color debugColor;
        [SerializeField, EditorAssigned] private bool showBlocks;

        private Color currentColor;
        private Color transparent;
        
        private IEnumerable<RectTransform> Panels
        {
            get
            {
                yield return left;
                yield return right;
                yield return up;
                yield return bottom;
            }
        }

        private void Awake()
        {
            // With showBlocks the invisible state uses debugColor so the blocking panels can be
            // seen; otherwise it is fully transparent.
            transparent = showBlocks ? debugColor : new Color(0, 1, 1, 0);
            cam = Camera.main;
        }

        private Vector2 rootSize;
        private Camera cam;

        public void BlockAll()
        {
            rootSize = GetComponent<RectTransform>().rect.size;
            
            root.SetActive(true);
            SwitchColorTo(transparent);
            // Zero center and size: right spans the whole root while left, bottom, up and the
            // center panel get zero width.
            UpdateFocus(Vector2.zero, Vector2.zero);
        }

        public void FocusOn(RectTransform rect, Vector2 size, bool visible = true)
        {
            rootSize = GetComponent<RectTransform>().rect.size;
            FocusOn(RectToScreenPosition(rect), size, visible);
        }

        public void FocusOn(Vector2 center, Vector2 size, bool visible = true)
        {
            root.SetActive(true);
            SwitchColorTo(visible ? mainColor : transparent);
            UpdateFocus(center, size);
        }

        private Vector2 RectToScreenPosition(RectTransform rect)
        {
            var rootSize = GetComponent<RectTransform>().rect.size;
            
            // Viewport coordinates run 0 to 1 from bottom-left; scaled by the root size, viewport
            // (0.5, 0.25) on a 1080 by 1920 root gives (540, 480).
            var position = cam.WorldToViewportPoint(rect.position);
            return new Vector2(position.x * rootSize.x, position.y * rootSize.y);
        }

        private void SwitchColorTo(Color color)
        {
            // Skips repainting when unchanged; the center panel isn't in Panels, so it keeps its
            // own color.
            if (currentColor == color)
            {
                return;
            }

            foreach (var panel in Panels)
            {
                panel.GetComponent<UnityEngine.UI.Image>().color = color;
            }

            currentColor = color;
        }

        public void DisableFocus()
        {
            root.SetActive(false);
        }

        private void UpdateFocus(Vector2 center, Vector2 size)
        {
            rootSize = GetComponent<RectTransform>().rect.size;

            // Example: center (540, 960) and size (200, 100) give vMin (440, 910) and vMax (640,
            // 1010). On a 1080 by 1920 root, left and right are 440 wide, bottom and up are 200
            // wide at x 440 and 910 tall, and the center panel fills the 200 by 100 gap.
            var vMin = center - size / 2;
            var vMax = center + size / 2;

            left.sizeDelta = new Vector2(vMin.x, rootSize.y);
            right.sizeDelta = new Vector2(rootSize.x - vMax.x, rootSize.y);
            bottom.anchoredPosition = new Vector2(vMin.x, 0);
            bottom.sizeDelta = new Vector2(vMax.x - vMin.x, vMin.y);
            up.anchoredPosition = new Vector2(vMin.x, 0);
            up.sizeDelta = new Vector2(vMax.x - vMin.x, rootSize.y - vMax.y);
            centerPanel.anchoredPosition = vMin;
            centerPanel.sizeDelta = vMax - vMin;
        }
    }
}
