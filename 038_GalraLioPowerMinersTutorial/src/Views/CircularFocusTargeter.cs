/*
 * Highlights a target by moving a shadow object onto it and sizing an eye object to it. When the
 * shadow is already showing, both glide to the new target in 0.3s. Otherwise they snap there,
 * optionally zooming the eye in from 25 times its scale. FadeOut zooms the eye back out, then
 * resets its scale and hides the shadow.
 */
using DG.Tweening;
using DG.Tweening.Core.Easing;
using JetBrains.Annotations;
using LanvoVel.Shared.Utils;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Tutorial.Views
{
    public class CircularFocusTargeter : MonoBehaviour
    {
        [SerializeField, EditorAssigned] private RectTransform shadow;
        [SerializeField, EditorAssigned] private RectTransform eye;

        public void TargetOn(RectTransform rect, Vector2 size, bool animateFocus, float extraRadius = 0f)
        {
            // extraRadius is added once to each axis: size (100, 50) with 10 gives (110, 60).
            var sizeWithRadius = size + Vector2.one * extraRadius;
            if (shadow.gameObject.activeSelf)
            {
                shadow.DOMove(rect.position, 0.3f);
                eye.DOSizeDelta(sizeWithRadius, 0.3f);
            }
            else
            {
                shadow.gameObject.SetActive(true);
                shadow.transform.position = rect.transform.position;
                eye.sizeDelta = sizeWithRadius;

                if (animateFocus)
                {
                    eye.DOScale(Vector3.one * 25, 0.6f).From();
                }
            }
        }

        public void FadeOut()
        {
            eye.DOScale(Vector3.one * 25, 0.3f)
                .OnComplete(() =>
                {
                    eye.transform.localScale = Vector3.one;
                    shadow.gameObject.SetActive(false);
                })
                .SetEase(Ease.InCirc);
        }

        public void QuickHide()
        {
            shadow.gameObject.SetActive(false);
        }
    }
}
