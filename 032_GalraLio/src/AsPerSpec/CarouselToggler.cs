using System;
using System.Linq;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace AsPerSpec
{
    /// <summary>
    /// A horizontal carousel of plates laid out in Content, one Toggle per plate in child order.
    /// Switching moves Content so the chosen plate is centred and raises LevelSelectionChanged
    /// with the indices before and after.
    /// </summary>
    public class CarouselToggler : MonoBehaviour
    {
        [SerializeField, EditorAssigned] private RectTransform content;
        [SerializeField, EditorAssigned] private float switchDuration = 0.3f;

        private int lastIndex;

        public event Action<int, int> LevelSelectionChanged;

        public RectTransform Content => content;

        /// <summary>
        /// The toggle that is on; the last switched-to one when none is.
        /// </summary>
        public int CurrentToggleIndex
        {
            get
            {
                var index = Array.FindIndex(Toggles, toggle => toggle.isOn);
                return index >= 0 ? index : lastIndex;
            }
        }

        private Toggle[] Toggles => content.GetComponentsInChildren<Toggle>(true);

        public void SwitchTo(Toggle target)
        {
            var toggles = Toggles;
            var from = CurrentToggleIndex;
            var to = Array.IndexOf(toggles, target);
            if (to < 0)
                return;

            foreach (var toggle in toggles)
                toggle.isOn = toggle == target;
            lastIndex = to;

            var x = -((RectTransform) target.transform).anchoredPosition.x;
            content.DOKill();
            DOTween.To(() => content.anchoredPosition.x,
                    value => content.anchoredPosition = new Vector2(value, content.anchoredPosition.y),
                    x, switchDuration)
                .SetTarget(content);

            LevelSelectionChanged?.Invoke(from, to);
        }

        /// <summary>
        /// Switches to the active plate nearest to the centre, where a drag left the content.
        /// </summary>
        public void SnapToClosest()
        {
            var closest = Toggles
                .Where(toggle => toggle.gameObject.activeSelf)
                .OrderBy(toggle => Math.Abs(((RectTransform) toggle.transform).anchoredPosition.x + content.anchoredPosition.x))
                .FirstOrDefault();
            if (closest != null)
                SwitchTo(closest);
        }
    }
}
