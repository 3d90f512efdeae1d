/*
 * Abstract contract for draggable UI elements. Subclasses implement StartDrag, MoveTo and
 * FinishDrag, and report their priority, handled direction, whether dragging is allowed, and which
 * blockers stop them.
 */
using System.Linq;
using JetBrains.Annotations;
using LanvoVel.Shared.Utils;
using UnityEngine;

namespace GalraLio.Shared.Views.UI {
    public abstract class UiDraggable : strange.extensions.mediation.impl.View {
        public abstract Priority Priority { get; }
        public abstract Direction GetHandledDirection();
        public abstract bool DragAllowed { get; }
        protected abstract bool DragBlocked(IUiDragBlocker blocker);

        public abstract Vector3 StartDrag(Vector3 point);
        public abstract void MoveTo(Vector3 pointPosition, Vector3 offset, IUiDragGoal goal);
        public abstract void FinishDrag(IUiDragGoal goal);

        /// <summary>
        /// True if any blocker blocks this element under the subclass's test; a null or empty array
        /// blocks nothing.
        /// </summary>
        public bool DragBlocked(IUiDragBlocker[] blockers) {
            return blockers != null && blockers.Any(DragBlocked);
        }
        
        [CanBeNull]
        public Canvas GetCanvas() {
            return GetComponentInParent<Canvas>();
        }

        // Can be overriden in code
        public virtual void OnTouchDown() {
        }

        public virtual void OnTouchUp() {
        }

        public virtual void LockDrag() {
        }

        public virtual void UnlockDrag() {
        }
    }
}
