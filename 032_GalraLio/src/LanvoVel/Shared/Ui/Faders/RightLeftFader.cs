/*
 * Slides a UI element horizontally with DOTween to hide or show it. Awake negates delta unless
 * invert is set, so the default slide goes left. FadeOut moves by delta, then snaps back to the
 * start before calling onFinished. FadeIn starts offset by delta and tweens back to the current
 * spot.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace LanvoVel.Shared.Ui.Faders
{
    public class RightLeftFader : UiFader {

        [SerializeField, EditorAssigned] bool invert;
        [SerializeField, EditorAssigned] int delta;
        [SerializeField, EditorAssigned] float duration = 0.2f;


        [UsedImplicitly]
        public void Awake() {
            delta = invert ? delta : -delta;
        }


        public override void FadeOut(Action onFinished = null) {

            var pos = transform.position;
            // Restoring pos puts the element back at its original spot, so a later FadeIn starts
            // from there.
            transform.DOLocalMoveX(delta, duration).SetRelative().OnComplete(() => { transform.position = pos; onFinished?.Invoke(); });
        }


        public override void FadeIn(Action onFinished = null) {

            transform.DOLocalMoveX(delta, duration).From(true).OnComplete(() => { onFinished?.Invoke(); });
        }
    }
}
