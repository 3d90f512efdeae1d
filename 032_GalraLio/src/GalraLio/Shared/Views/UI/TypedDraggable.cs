/*
 * Draggable item that follows the pointer and decides once per gesture whether it is a real drag.
 * The decision is made when the pointer has moved 2.5 local units from where the drag began.
 * StartDrag records the start position; MoveTo moves the item and makes that decision through
 * ShouldStartDragPredicate and CanBeDragged. FinishDrag reports a tap if the threshold was never
 * crossed; otherwise it restores the parent, may animate back, and raises DragOver.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using LanvoVel.Shared.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.Shared.Views.UI {
    public class TypedDraggable : UiDraggable {
        [CanBeNull] [SerializeField] [EditorAssigned] private Transform draggingParent;

        private Transform originalParent;
        private Vector3 startingPosition;
        private bool totalDeltaCheckDone;
        private Vector3 globalStartingPosition;

        /// <summary>
        /// Events start with empty handlers so they can be raised without null checks.
        /// </summary>
        public event Action DragStarted = () => { };
        public event Action TouchDown = () => { };
        public event Action<bool> TouchUp = a => { };
        public event Action<IUiDragGoal> DragOver = a => { };
        public event Action Tapped = () => { };
        public event Action<IUiDragGoal, Vector3> Dragging = (a, f) => { };

        /// <summary>
        /// Lets an owner such as a scroll list veto a drag, given the local drag vector; allows
        /// every drag by default.
        /// </summary>
        public Func<UiDraggable, Vector3, bool> ShouldStartDragPredicate = (a, f) => true;

        internal bool CanBeDragged;
        internal bool AnimateSelf;

        internal bool IsDragging;

        public override Priority Priority => Priority.Normal;
        /// <summary>
        /// Passes the local position recorded at the last StartDrag as the vector argument.
        /// </summary>
        public override bool DragAllowed => CanBeDragged && ShouldStartDragPredicate(this, startingPosition);

        public override Direction GetHandledDirection() {
            return Direction.Any;
        }

        protected override bool DragBlocked(IUiDragBlocker blocker) {
            return false;
        }

        public override Vector3 StartDrag(Vector3 point) {
            totalDeltaCheckDone = false;
            startingPosition = transform.localPosition;
            globalStartingPosition = transform.position;
            // MoveTo places the item at point + offset, so passing this value back keeps the item
            // under the same grip point.
            return transform.position - point;
        }

        private const float Threshold = 2.5f;

        public override void MoveTo(Vector3 point, Vector3 offset, IUiDragGoal goal) {
            // Once a gesture has been rejected, further moves are ignored until the next
            // StartDrag.
            if (!IsDragging && totalDeltaCheckDone) {
                return;
            }
            
            var totalDeltaGlobal = point - globalStartingPosition + offset;
            var totalDeltaLocal = transform.InverseTransformVector(totalDeltaGlobal);

            // Decided once per gesture; below the threshold the item still follows the pointer.
            if (!totalDeltaCheckDone && totalDeltaLocal.magnitude >= Threshold) {
                totalDeltaCheckDone = true;
                if (!ShouldStartDragPredicate(this, totalDeltaLocal) ||
                    !CanBeDragged) {
                    // Rejected: snap back and report DragOver right away.
                    transform.localPosition = startingPosition;
                    IsDragging = false;
                    DragOver(goal);
                    return;
                }

                IsDragging = true;

                // Reparents to draggingParent while dragging; FinishDrag restores originalParent.
                if (draggingParent != null) {
                    originalParent = transform.parent;
                    transform.SetParent(draggingParent);
                }

                DragStarted();
            }

            transform.position = point + offset;
            Dragging?.Invoke(goal, point);
        }

        public override void FinishDrag(IUiDragGoal goal) {
            if (!totalDeltaCheckDone) {
                Tapped();
                return;
            }

            if (!IsDragging) {
                return;
            }

            if (draggingParent != null && originalParent != null) {
                transform.SetParent(originalParent);
            }

            // Goes back to the start if told to animate itself or if released over no goal.
            if (AnimateSelf || goal == null) {
                AnimateToStart();
            }

            IsDragging = false;
            DragOver(goal);
        }

        public virtual void Init(TypedDraggableOptions options) {
        }

        public void AnimateToStart(bool fast = false) {
            // Returns if the Unity object has been destroyed.
            if (!this) {
                return;
            }

            if (fast) {
                transform.localPosition = startingPosition;
                // The fast path snaps to the start and scales up from 0 over 0.3 s instead of
                // sliding back.
                transform.DOScale(0, 0.3f).From();
                return;
            }

            transform.DOLocalMove(startingPosition, 0.3f).SetEase(Ease.OutExpo);
        }
    }
}
