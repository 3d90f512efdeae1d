/*
 * Drag handler that scrolls a LockedScrollRect along one axis by the pointer's travel and, on
 * release, lets the CarouselToggler snap to the nearest page. Drags that hit a
 * CarouselUIDragBlocker are refused.
 */
using AsPerSpec;
using JetBrains.Annotations;
using GalraLio.Shared.Views.Carousel;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.Shared.Views.UI;
using GalraLio.Utils.Common;
using LanvoVel.Utils;
using UnityEngine;
using UnityEngine.UI;
using Priority = LanvoVel.Shared.Utils.Priority;

namespace GalraLio.PowerMiners.Views.Ui {
    public class CarouselSwipePanel : UiDraggable {
        private enum SwipePanelDirection {
            Vertical,
            Horizontal
        }
    
        [SerializeField, EditorAssigned] private LockedScrollRect rect;
        [SerializeField, EditorAssigned] private CarouselToggler toggler;

        [SerializeField, UsedImplicitly, EditorAssigned] private SwipePanelDirection direction;
        private Vector2 startPos;
        private Vector2 startNorm;

        public override Priority Priority => Priority.Low;

        public override Direction GetHandledDirection() {
            return this.direction == SwipePanelDirection.Horizontal ? Direction.Horizontal : Direction.Vertical;
        }

        public override bool DragAllowed => true;
        private Vector2 unit;

        protected override void Awake() {
            base.Awake();
            // Per-axis mask: multiplying by it keeps only the handled component of the normalized
            // offset.
            unit = direction == SwipePanelDirection.Horizontal ? Vector2.right : Vector2.up;
        }

        protected override bool DragBlocked(IUiDragBlocker blocker) {
            return blocker is CarouselUIDragBlocker;
        }

        public override Vector3 StartDrag(Vector3 point) {
            // The world point is taken to screen space and then into this panel's local space, so
            // the start and current positions share one frame of reference.
            startPos = GetComponent<RectTransform>().ScreenPointToLocalPoint(Camera.main.WorldToScreenPoint(point));
            startNorm = rect.normalizedPosition;
            return point;
        }

        public override void MoveTo(Vector3 pointPosition, Vector3 offset, IUiDragGoal goal) {
            var currentPos = GetComponent<RectTransform>().ScreenPointToLocalPoint(Camera.main.WorldToScreenPoint(pointPosition));
            // Start minus current, so dragging left raises the horizontal normalized position.
            var delta = startPos - currentPos;

            float GetDimensionFrom(Rect r) {
                return direction == SwipePanelDirection.Horizontal
                    ? r.width
                    : r.height;
            }

            // Pixels become normalized units over the scrollable range, which is content size
            // minus viewport size; e.g. content 1240 and viewport 400 give 840, so an 84-unit drag
            // to the left adds 0.1 to normalizedPosition.x.
            var deltaNorm = delta / (GetDimensionFrom(rect.content.rect) - GetDimensionFrom(rect.viewport.rect));
            rect.normalizedPosition = startNorm + unit * deltaNorm;
        }

        public override void FinishDrag(IUiDragGoal goal) {
            toggler.SnapToClosest();
        }
    }
}
