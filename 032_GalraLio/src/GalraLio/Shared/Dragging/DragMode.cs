/*
 * Base for drag modes: every input handler is a no-op unless a subclass overrides it.
 * DragController drives the lifecycle: injection, EventSystem, Start, input handlers, then CleanUp
 * when replaced. A mode hands control back by calling FireDragModeComplete.
 */
using System;
using HedgehogTeam.EasyTouch;
using GalraLio.Shared.Views.UI;
using UnityEngine.EventSystems;

namespace GalraLio.Shared.Dragging
{
	public abstract class DragMode
	{
		/// <summary>
		/// Starting with an empty delegate means Invoke never meets a null event, even with no
		/// subscribers.
		/// </summary>
		public event Action Complete = () => { };

        public EventSystem EventSystem { get; set; }

		public virtual void Start()
		{
		}

		public virtual void OnDrag(Gesture gesture)
		{
		}

        public virtual void OnDragStart(Gesture gesture)
        {
        }

        protected void FireDragModeComplete()
		{
			Complete.Invoke();
		}

		public virtual void OnDragEnd(Gesture gesture)
		{
		}

		public virtual void Abort()
		{
		}

		public virtual void OnTouchUp(Gesture gesture)
		{
		}

		public virtual void OnOverUiElement(Gesture gesture)
		{
			// By default, over-UI events after the touch-down frame count as drags, so a finger
			// moving across UI still drives OnDrag.
			if (!IsTouchDown(gesture)) OnDrag(gesture);
		}

		private bool IsTouchDown(Gesture gesture)
		{
			return gesture.startPosition == gesture.position;
		}
		
		public virtual void OnUiTouchUp(Gesture gesture)
		{
		}

		public virtual void OnPinch(float delta){}
		public virtual void OnMouseWheel(float delta){}

		public virtual void CleanUp()
		{
		}

		public virtual void OnTwist(Gesture gesture)
		{
		}

		public virtual void EditorUpdate()
		{
		}
	}
}
