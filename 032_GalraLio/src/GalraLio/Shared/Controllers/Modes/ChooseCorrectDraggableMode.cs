/*
 * Drag mode that waits for the first drag movement, then hands the gesture to one draggable chosen
 * by priority and swipe direction. Once a draggable is chosen, a DraggingUiElementMode receives
 * all later drags and touch-ups, and the other draggables stay locked until CleanUp unlocks them
 * all. If no draggable fits the first movement, or the touch ends or is aborted, the mode reports
 * itself complete.
 */
using System.Collections.Generic;
using System.Linq;
using HedgehogTeam.EasyTouch;
using JetBrains.Annotations;
using GalraLio.Shared.Dragging;
using GalraLio.Shared.Views.UI;

namespace GalraLio.Shared.Controllers.Modes
{
    public class ChooseCorrectDraggableMode : DragMode
    {
        private readonly List<UiDraggable> draggables;
        private readonly Gesture startGesture;

        [Inject]
        public strange.extensions.injector.api.IInjectionBinder Binder { get; set; }

        /// <summary>
        /// Null until the first drag picks a draggable, and never reset afterwards.
        /// </summary>
        [CanBeNull]
        private DraggingUiElementMode chosenDrag;

        public ChooseCorrectDraggableMode(List<UiDraggable> draggables, Gesture startGesture)
        {
            this.draggables = draggables;
            this.startGesture = startGesture;
        }

        public override void OnDrag(Gesture gesture)
        {
            Drag(gesture);
        }

        public override void OnOverUiElement(Gesture gesture)
        {
            Drag(gesture);
        }

        private void Drag(Gesture gesture)
        {
            if (chosenDrag != null)
            {
                chosenDrag.OnDrag(gesture);
                return;
            }

            var direction = gesture.swipe.ToDirection();

            // Lower Priority values are tried first; the first draggable that allows dragging and
            // handles any bit of the swipe direction wins.
            var orderedDraggables = draggables.OrderBy(draggable => draggable.Priority).ToList();

            foreach (var draggable in orderedDraggables)
            {
                if (!draggable.DragAllowed || (draggable.GetHandledDirection() & direction) == Direction.None) continue;

                chosenDrag = new DraggingUiElementMode(draggable, startGesture);
                // Injected by hand because the mode is created with new rather than by the binder.
                Binder.injector.Inject(chosenDrag, false);

                chosenDrag.Start();
                chosenDrag.OnDrag(gesture);

                foreach (var item in draggables)
                    if (item != draggable)
                        item.LockDrag();

                break;
            }

            // Reached when no draggable matched this movement, which ends the mode without
            // choosing one.
            if (chosenDrag == null)
                FireDragModeComplete();
        }

        public override void Abort()
        {
            base.Abort();
            FireDragModeComplete();
        }

        public override void OnTouchUp(Gesture gesture)
        {
            chosenDrag?.OnTouchUp(gesture);
            FireDragModeComplete();
        }

        public override void OnUiTouchUp(Gesture gesture)
        {
            chosenDrag?.OnTouchUp(gesture);
            FireDragModeComplete();
        }

        public override void CleanUp()
        {
            foreach (var drag in draggables)
                drag.UnlockDrag();

            chosenDrag?.CleanUp();
        }
    }
}
