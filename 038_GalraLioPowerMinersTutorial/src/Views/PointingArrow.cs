/*
 * Shows an arrow, at an optional rotation, whose first child pops or punches in and then bobs up
 * and down without end.
 */
using DG.Tweening;
using LanvoVel.Shared.Utils;
using UnityEngine;

namespace GalraLio.PowerMiners.Tutorial.Views
{
    public class PointingArrow : MonoBehaviour
    {
        [SerializeField] private float duration = 0.3f;

        private Tweener moveTween;
        
        private float defaultAngle;
        private Transform hintObject;
        private Vector3 defaultLocalPosition;

        private void Awake()
        {
            var cachedTransform = transform;
            // Child 0 is the animated part; its start position is cached along with the start
            // angle so each Show can restore them.
            hintObject = cachedTransform.GetChild(0);
            defaultAngle = cachedTransform.rotation.eulerAngles.z;
            defaultLocalPosition = hintObject.transform.localPosition;
        }

        public void Show(float? angle)
        {
            gameObject.SetActive(true);
            
            var newAngle = angle ?? defaultAngle;
            transform.rotation = Quaternion.Euler(0, 0, newAngle);
            // Reset so the relative bob starts from rest rather than from wherever the previous
            // loop left it.
            hintObject.transform.localPosition = defaultLocalPosition;
            
            // A live tween on the child, such as an earlier bob, means the arrow is already shown,
            // so it punches instead of popping from zero.
            if (DOTween.IsTweening(hintObject))
            {
                hintObject.DOKill(false);
                hintObject.localScale = Vector3.one;
                hintObject.Punch(1f, 0.2f);
            }
            else
            {
                hintObject.DOScale(Vector3.zero, 0.15f).From().SetEase(Ease.OutBack);
            }

            moveTween?.Rewind(true);
            moveTween = hintObject
                .DOLocalMoveY(40, duration)
                .SetRelative()
                .SetEase(Ease.OutQuad)
                .SetLoops(-1, LoopType.Yoyo);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
