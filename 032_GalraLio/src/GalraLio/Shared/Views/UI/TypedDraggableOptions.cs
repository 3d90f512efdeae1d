/*
 * Data and event bridge for one list item. TypedDraggableOptions holds display settings and, once
 * given a TypedDraggable, subscribes to its events and forwards them to overridable hooks. The
 * generic subclass attaches a payload Thing and re-raises each hook as its own event carrying that
 * payload. Reassigning Draggable moves the subscriptions from the old draggable to the new one.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using UnityEngine;

namespace GalraLio.Shared.Views.UI {
    public class TypedDraggableOptions<T> : TypedDraggableOptions {
        public T Thing { get; set; }

        public event Action<T> Tapped = a => { };
        public event Action<T> TouchUp = a => { };

        public event Action<IUiDragGoal, T, Vector3> Dragging = (a, f, n) => { };
        public event Action<T, IUiDragGoal> DragOver = (a, f) => { };
        public event Action<T> DragStarted = a => { };

        protected override void UiDraggableOnTapped() {
            base.UiDraggableOnTapped();

            Tapped(Thing);
        }

        /// <summary>
        /// Only releases that ended a drag are reported; a plain touch-up is dropped.
        /// </summary>
        protected override void UiDraggableOnTouchUp(bool isDragging) {
            if (isDragging) {
                TouchUp.Invoke(Thing);
            }
        }

        protected override void UiDraggableOnDragging(IUiDragGoal uiDragGoal, Vector3 point) {
            this.Dragging(uiDragGoal, Thing, point);
        }

        protected override void UiDraggableOnDragOver(IUiDragGoal uiDragGoal) {
            DragOver(Thing, uiDragGoal);
        }

        protected override void UiDraggableOnDragStarted() {
            DragStarted(Thing);
        }
    }

    public class TypedDraggableOptions {
        public event Action TouchDown = () => { };
        public bool CanBeDraggged { get; set; } = true;

        private TypedDraggable draggable;
        public bool AnimateSelf { get; set; } = false;

        public Color Color { get; set; } = Color.white;


        /// <summary>
        /// Supplies the sprite asynchronously, as a function returning a task.
        /// </summary>
        public Func<Task<Sprite>> Sprite { get; set; }

        public bool IsOwned { get; set; } = false;
        public bool IsNew { get; set; } = false;
        public bool Enabled { get; set; } = true;

        public Action OnItemSeen { get; set; }

        /// <summary>
        /// Unsubscribes from the old draggable before subscribing to the new one, so each draggable
        /// carries these handlers at most once. Setting the same draggable again leaves one
        /// subscription, and setting null just detaches.
        /// </summary>
        public TypedDraggable Draggable {
            get { return draggable; }
            set {
                UnSub(draggable);
                draggable = value;
                Sub(value);
            }
        }

        private void Sub(TypedDraggable uiDraggable) {
            // Unity null check: there is nothing to subscribe to for a missing or destroyed
            // draggable.
            if (!uiDraggable) {
                return;
            }

            uiDraggable.TouchDown += UiDraggableOnTouchDown;
            uiDraggable.TouchUp += UiDraggableOnTouchUp;
            uiDraggable.DragOver += UiDraggableOnDragOver;
            uiDraggable.DragStarted += UiDraggableOnDragStarted;
            uiDraggable.Dragging += UiDraggableOnDragging;
            uiDraggable.Tapped += UiDraggableOnTapped;
        }

        protected virtual void UiDraggableOnTouchUp(bool value) {
        }

        private void UiDraggableOnTouchDown() {
            TouchDown();
        }

        protected virtual void UiDraggableOnTapped() {
        }

        /// <summary>
        /// Must list the same handlers as Sub, or reassigning Draggable would leave stale
        /// subscriptions on the old draggable.
        /// </summary>
        private void UnSub(TypedDraggable uiDraggable) {
            if (!uiDraggable) {
                return;
            }

            uiDraggable.TouchDown -= UiDraggableOnTouchDown;
            uiDraggable.TouchUp -= UiDraggableOnTouchUp;
            uiDraggable.DragOver -= UiDraggableOnDragOver;
            uiDraggable.DragStarted -= UiDraggableOnDragStarted;
            uiDraggable.Dragging -= UiDraggableOnDragging;
            uiDraggable.Tapped -= UiDraggableOnTapped;
        }

        protected virtual void UiDraggableOnDragging(IUiDragGoal uiDragGoal, Vector3 point) {
        }

        protected virtual void UiDraggableOnDragStarted() {
        }

        protected virtual void UiDraggableOnDragOver(IUiDragGoal uiDragGoal) {
        }

        public void AnimateToStart(bool fast) {
            // Requires Draggable to be set.
            Draggable.AnimateToStart(fast);
        }
    }
}
