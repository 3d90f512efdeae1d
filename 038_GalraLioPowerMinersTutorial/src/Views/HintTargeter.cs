/*
 * Shows a localized hint bubble at a world position, popping it in from zero scale with an
 * overshoot; Hide deactivates it.
 */
using DG.Tweening;
using JetBrains.Annotations;
using GalraLio.Shared.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Tutorial.Views
{
    public class HintTargeter : MonoBehaviour
    {
        [EditorAssigned, SerializeField] 
        private RectTransform hint;
        
        [EditorAssigned, SerializeField]
        private Text text;

        public void ShowAt(Vector3 position, string key, Vector2 offset)
        {
            text.text = L10n.Localize(key);
            hint.gameObject.SetActive(true);
            hint.transform.position = position;
            // Applied after the world placement, so the offset shifts the hint relative to its
            // target in anchored units.
            hint.anchoredPosition += offset;
            hint
                .DOScale(Vector3.zero, 0.15f)
                .From()
                .SetEase(Ease.OutBack);
        }

        public void Hide()
        {
            hint.gameObject.SetActive(false);
        }
    }
}
