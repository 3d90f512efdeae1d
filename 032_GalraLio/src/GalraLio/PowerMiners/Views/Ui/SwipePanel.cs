/*
 * Drag handler that moves nothing itself. It only switches ManualDragAllowed on its
 * LockableScrollRect and leaves the scrolling to that component. LockDrag turns manual drag off,
 * while UnlockDrag, StartDrag and FinishDrag turn it back on. SwipePanelUIDragBlocker marks
 * objects that refuse this panel's drags.
 */
using JetBrains.Annotations;
using GalraLio.Shared.Views.Carousel;
using GalraLio.Shared.Views.UI;
using GalraLio.Utils.Common;
using UnityEngine;
using Priority = LanvoVel.Shared.Utils.Priority;

namespace GalraLio.PowerMiners.Views.Ui {
    public class SwipePanel : UiDraggable {
        private enum SwipePanelDirection {
            Vertical,
            Horizontal
        }
    
        [SerializeField, EditorAssigned] private LockableScrollRect rect;

        [SerializeField, UsedImplicitly, EditorAssigned] private SwipePanelDirection direction;
        private Vector2 startPos;
        private Vector2 startNorm;

        public override Priority Priority => Priority.Low;

        public override Direction GetHandledDirection() {
            return this.direction == SwipePanelDirection.Horizontal ? Direction.Horizontal : Direction.Vertical;
        }

        public override bool DragAllowed => true;

        protected override bool DragBlocked(IUiDragBlocker blocker) {
            // Only SwipePanelUIDragBlocker stops drags here; other blocker types are ignored.
            return blocker is SwipePanelUIDragBlocker;
        }

        public override Vector3 StartDrag(Vector3 point) {
            rect.ManualDragAllowed = true;
            return point;
        }

        public override void MoveTo(Vector3 pointPosition, Vector3 offset, IUiDragGoal goal) {
        }

        public override void FinishDrag(IUiDragGoal goal) {
            rect.ManualDragAllowed = true;
        }

        public override void LockDrag() {
            // The cast makes this a plain reference test that bypasses UnityEngine.Object's
            // overloaded equality, so a destroyed but still assigned rect passes it.
            if ((object) rect != null) {
                rect.ManualDragAllowed = false;
            }
        }

        public override void UnlockDrag() {
            if ((object) rect != null) {
                rect.ManualDragAllowed = true;
            }
        }
    }

    public sealed class SwipePanelUIDragBlocker : MonoBehaviour, IUiDragBlocker { }
}
