/*
 * Slides a parent panel in from the left when a reward animation starts, and slides it out again
 * once no reward has arrived for a while. OnAnimationStart shows the panel and starts
 * DelayedHideCoroutine. Both OnAnimationStart and Punch only push the shared hideTime later. The
 * coroutine polls that deadline each frame and hides the panel once it passes. Because IsHidden is
 * true and every reward is accepted, VisualRewarder keeps this goal as a fallback target.
 */
using System;
using System.Collections;
using DG.Tweening;
using JetBrains.Annotations;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.MyGym.View.Rewards;
using UnityEngine;

namespace GalraLio.MyGym.View.Rewards {
    /// <summary>
    /// RewardGoal, который прячется, если на него ничего не попало в течение минимального времени отображения
    /// </summary>
    public class HiddenRewardGoal : RewardGoal {

        [SerializeField, EditorAssigned]
        protected GameObject parentObject;
        [SerializeField, EditorAssigned, Range(0.05f, 1f)]
        protected float showTime = 0.1f;
        [SerializeField, EditorAssigned]
        protected float leftOffset = 150f;

        private float showTimeAfterPunchSeconds = 0.7f;
        private float minimumShowTime = 2f;
        private float hideTime;

        public override bool IsHidden => true;

        public override bool CanAccept(Reward reward) => true;

        public override void OnAnimationStart() {
            base.OnAnimationStart();

            // When the panel is already showing, the deadline grows by minimumShowTime but is
            // capped at three seconds from now, and no second coroutine starts. For example, at
            // time 10 with hideTime 12.5 it becomes min(13, 14.5) = 13.
            if (parentObject.activeSelf) {
                // Если уже появлен, то немного увеличиваем время отображения
                hideTime = Math.Min(Time.time + 3f, hideTime + minimumShowTime);
                return;
            }

            hideTime = Time.time + minimumShowTime;
            GoalPosition = transform.position;

            var showPosition = parentObject.transform.localPosition;
            parentObject.transform.localPosition = showPosition - Vector3.right * leftOffset;
            parentObject.transform.DOLocalMove(showPosition, showTime);
            parentObject.SetActive(true);

            StartCoroutine(DelayedHideCoroutine());
        }

        public override void Init() {
            parentObject.SetActive(false);
        }

        public override void Punch() {
            base.Punch();

            // Each hit keeps the panel up for at least 0.7 s more and never shortens a later
            // deadline.
            hideTime = Math.Max(Time.time + showTimeAfterPunchSeconds, hideTime);
        }

        private IEnumerator DelayedHideCoroutine() {
            while (Time.time <= hideTime) {
                yield return null;
            }

            if (!this.parentObject) {
                yield break;
            }

            var showPosition = parentObject.transform.localPosition;
            parentObject.transform.DOLocalMove(showPosition - Vector3.right * leftOffset, showTime)
                .OnComplete(() => {
                    if (!this.parentObject) {
                        return;
                    }

                    // The panel is put back at its shown position before it is deactivated, so the
                    // next show slides in to the same spot.
                    parentObject.transform.localPosition = showPosition;
                    parentObject.SetActive(false);
                });
        }

    }
}
