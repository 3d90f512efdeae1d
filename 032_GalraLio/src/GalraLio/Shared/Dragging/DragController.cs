/*
 * Subscribes to the global EasyTouch events and routes each one to the current DragMode, swapping
 * modes as touches begin. A touch-down on unblocked UI draggables switches to
 * ChooseCorrectDraggableMode. Hovering an allowed UiDraggable at touch-down switches to
 * DraggingUiElementMode. Every switch cleans up the old mode, injects the new one, gives it the
 * EventSystem, starts it and listens for its Complete, which resets to DefaultDragMode. Handlers
 * assume a mode is always set, which Start ensures before subscribing, and OnDestroy removes every
 * subscription.
 */
using System.Linq;
using HedgehogTeam.EasyTouch;
using JetBrains.Annotations;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using GalraLio.Shared.Controllers.Modes;
using GalraLio.Shared.Drags;
using GalraLio.Shared.Drags.Modes;
using GalraLio.Shared.Utils;
using GalraLio.Shared.Views.UI;
using LanvoVel.Shared.Utils;
using UnityEngine;
using EasyTouch = HedgehogTeam.EasyTouch.EasyTouch;

namespace GalraLio.Shared.Dragging
{
	public class DragController : View
	{
		private DragMode drag;
		private bool isBlocked;

		private UnityEngine.EventSystems.EventSystem eventSystem;
		
		[Inject] public IInjectionBinder Binder { get; set; }
		
		[Inject] public UserTappedOnScreen UserTappedOnScreen { get; set; }

		/// <summary>
		/// The handlers dereference this without null checks, so it must be set before any
		/// EasyTouch event arrives.
		/// </summary>
		private DragMode Drag
		{
			get => drag;
			set => drag = value;
		}
		
		[UsedImplicitly]
		protected override void Start()
		{
			base.Start();

			eventSystem = FindObjectOfType<UnityEngine.EventSystems.EventSystem>();
			
			// The default mode is installed before any subscription, so the first event already
			// finds a non-null Drag.
			ResetDragMode();
			EasyTouch.On_DragEnd += OnDragEnd;
			EasyTouch.On_Drag += OnDrag;
			EasyTouch.On_DragStart += OnDragStart;
			EasyTouch.On_LongTapStart += OnLongTapStart;
			EasyTouch.On_TouchStart += OnTouchStart;
			EasyTouch.On_TouchUp += OnTouchUp;
			EasyTouch.On_SimpleTap += OnSimpleTap;
			EasyTouch.On_OverUIElement += OnOverUiElement;
			EasyTouch.On_UIElementTouchUp += OnUiElementTouchUp;
			EasyTouch.On_PinchIn += OnPinchIn;
			EasyTouch.On_PinchOut += OnPinchOut;
			
			EasyTouch.On_Twist += OnTwist;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			EasyTouch.On_DragEnd -= OnDragEnd;
			EasyTouch.On_Drag -= OnDrag;
			EasyTouch.On_DragStart -= OnDragStart;
			EasyTouch.On_LongTapStart -= OnLongTapStart;
			EasyTouch.On_TouchStart -= OnTouchStart;
			EasyTouch.On_TouchUp -= OnTouchUp;
			EasyTouch.On_SimpleTap -= OnSimpleTap;
			EasyTouch.On_OverUIElement -= OnOverUiElement;
			EasyTouch.On_UIElementTouchUp -= OnUiElementTouchUp;
			EasyTouch.On_PinchIn -= OnPinchIn;
			EasyTouch.On_PinchOut -= OnPinchOut;
			EasyTouch.On_Twist -= OnTwist;
		}

		private void OnTwist(Gesture gesture)
		{
			Drag.OnTwist(gesture);
		}

		public void BlockAllTaps()
		{
			isBlocked = true;
		}

		public void AllowAllTaps()
		{
			isBlocked = false;
		}

		private void OnSimpleTap(Gesture gesture)
		{
			if (isBlocked) return;
		}

		/// <summary>
		/// Returns true once some tappable's OnTap returns false, which stops the tap. The UI
		/// tappable is asked first. Then world tappables are sorted by TapPriority, highest first,
		/// and only those on the same GameObject as the top one are asked, in that order.
		/// </summary>
		private static bool ProcessTappables(Gesture gesture)
		{
			//0 process UiElements

			var uiTappable = gesture.position.GetComponentInUi<ITappable>();

			if (uiTappable != null && !uiTappable.OnTap())
			{
				return true;
			}
			//1 select all touched tappables
			var tappables = ((Vector3) gesture.position).GetTouchedComponentsInParent<ITappable>();

			if (!tappables.Any()) return false;
			

			//2 select topmost tappables
			var tempTappables= tappables.OrderByDescending(tappable => tappable.TapPriority).ToList();
			// Each ITappable is cast to MonoBehaviour; any other implementation throws
			// InvalidCastException here.
			var topmostGo = ((MonoBehaviour) tempTappables.First()).gameObject;
			//3 for each tappable on topmost
			foreach (var tappable in tempTappables.Where(tappable => ((MonoBehaviour) tappable).gameObject == topmostGo))
			{
				if (!tappable.OnTap())
				{
					return true;
				}
			}

			return false;
		}

		private void OnPinchIn(Gesture gesture)
		{
			// Pinch-in passes a negative delta and pinch-out a positive one, so modes receive a
			// signed zoom amount.
			Drag.OnPinch(-gesture.deltaPinch);
		}

		private void OnPinchOut(Gesture gesture)
		{
			Drag.OnPinch(+gesture.deltaPinch);
		}

		private void OnUiElementTouchUp(Gesture gesture)
		{
			Drag.OnUiTouchUp(gesture);
		}

		private void OnOverUiElement(Gesture gesture)
		{
			Debug.Log("on over ui element");
			
			// A DragBlocker under the finger drops the event: no mode starts and nothing is
			// forwarded.
			if (gesture.position.GetComponentInUi<DragBlocker>() != null) return; 
			
			
			var uiDraggable = gesture.position.GetComponentInUi<UiDraggable>();
			
			// A new UI drag starts only on the touch-down frame, while the start and current
			// positions are still exactly equal. Later hovers go to the current mode.
			if (IsTouchDown(gesture) && uiDraggable != null && uiDraggable.DragAllowed)
			{
				// If the current mode fires Complete on Abort, ResetDragMode installs a
				// DefaultDragMode first, and StartDragMode then cleans that one up.
				Drag.Abort();
				Debug.Log("dragging ui! " + uiDraggable);
				StartDragMode(new DraggingUiElementMode(uiDraggable, gesture));
			}
			else
			{
				Drag.OnOverUiElement(gesture);
			}
		}

		private bool IsTouchDown(Gesture gesture)
		{
			// Exact Vector2 equality: any movement since the start makes this false.
			return gesture.startPosition == gesture.position;
		}

		private void OnForceDragMode(DragMode dragMode)
		{
			Drag.Abort();
			StartDragMode(dragMode);
		}

		private T StartMode<T>() where T : DragMode, new()
		{
			var mode = new T();
			StartDragMode(mode);
			return mode;
		}

		private void StartDragMode(DragMode dragMode)
		{
			Drag?.CleanUp();
			Drag = dragMode;
			// Injection must come before Start, because DraggingUiElementMode's Start dispatches
			// injected signals.
			Binder.injector.Inject(Drag, false);
			Drag.EventSystem = eventSystem;
			Drag.Start();

			// Complete is hooked only after Start returns, so a mode that completes inside Start
			// does not trigger a reset.
			Drag.Complete += ResetDragMode;
		}


		private void OnTouchStart(Gesture gesture)
		{
			// Dispatched for every touch start, before any of the filters below.
			UserTappedOnScreen.Dispatch();
			// When several fingers are down, only the first finger can start a drag.
			if (gesture.touchCount > 1 && gesture.fingerIndex > 0) return;
			if(gesture.position.GetComponentInUi<DragBlocker>()!=null) return;
			if (!IsTouchDown(gesture)) return;
						
			// Blockers are found by a world query through the touch point, then each UI draggable
			// decides whether those blockers stop it.
			var blockers = ((Vector3) gesture.position).GetTouchedThroughComponent<IUiDragBlocker>();
			
			var draggables = gesture.position.GetComponentsInUi<UiDraggable>()
				.Where(t => !t.DragBlocked(blockers)).ToList();
			if (!draggables.Any())
			{
				return;
			}

			// The running mode is aborted before the chooser takes over, and StartDragMode then
			// cleans it up.
			Drag.Abort();
			StartDragMode(new ChooseCorrectDraggableMode(draggables, gesture));
		}

		private void OnTouchUp(Gesture gesture)
		{
			Drag.OnTouchUp(gesture);
		}

		private void ResetDragMode()
		{
			// The finished mode is unhooked so that a later Complete from it cannot reset the
			// controller again.
			if(Drag!=null) Drag.Complete -= ResetDragMode;
			StartMode<DefaultDragMode>();
		}

		private void OnDragEnd(Gesture gesture)
		{
			Drag.OnDragEnd(gesture);
		}

		private void OnLongTapStart(Gesture gesture)
		{
		}

		private void OnDragStart(Gesture gesture)
		{
			Drag.OnDragStart(gesture);
		}

		private void OnDrag(Gesture gesture)
		{
			Drag.OnDrag(gesture);
		}
	}
}
