/*
 * Moves a UI draggable under the finger on its canvas and tracks which drag goal it currently
 * hovers. The constructor turns the start touch into a world point on the canvas, and StartDrag
 * returns the grab offset that every later move reuses. Drag events move the element and send
 * enter and exit notices whenever the chosen goal changes. On release the last goal is exited,
 * FinishDrag receives the goal under the release point, and Complete fires. Start and CleanUp
 * dispatch the injected started and ended signals, so injection has to happen before Start.
 */
using System.Linq;
using HedgehogTeam.EasyTouch;
using JetBrains.Annotations;
using GalraLio.Shared.Dragging;
using GalraLio.Shared.Utils;
using GalraLio.Shared.Views.UI;
using GalraLio.Shared.Views.Ui;
using LanvoVel.Shared.Utils;
using UnityEngine;
using EasyTouch = HedgehogTeam.EasyTouch.EasyTouch;

namespace GalraLio.Shared.Controllers.Modes
{
	public class DraggingUiElementMode : DragMode
	{
		private readonly UiDraggable draggable;
		private readonly Canvas canvas;
		private readonly Vector3 offset;

		private readonly Vector3 startPosition;
		/// <summary>
		/// The camera is read once, when the mode is built, and is used for every conversion in
		/// this drag.
		/// </summary>
		private readonly Camera camera = Camera.main;
		private IUiDragGoal lastGoal;

		[Inject]
		public DraggingUiElementStarted DraggingUiElementStarted { get; set; }
		[Inject]
		public DraggingUiElementEnded DraggingUiElementEnded { get; set; }


		public DraggingUiElementMode(UiDraggable draggable, Gesture startGesture)
		{
			this.draggable = draggable;
			canvas = draggable.GetCanvas();

			
			var position = ToWorldPointOnCanvas(startGesture, canvas, camera);
			offset = draggable.StartDrag(position);
			this.draggable.OnTouchDown();
		}

		public override void Start()
		{
			base.Start();
			DraggingUiElementStarted.Dispatch(draggable);
		}

		public override void CleanUp()
		{
			base.CleanUp();
			DraggingUiElementEnded.Dispatch(draggable);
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
			// OnOverUiElement forwards every over-UI event, so anything other than an On_Drag is
			// dropped here.
			if (gesture.type != EasyTouch.EvtType.On_Drag) return;
			
			var goal = CheckUiGoal(gesture);
			
			// Goals are compared by reference, and null means nothing is hovered. Moving from goal
			// A to B calls B.OnElementEnter and then A.OnElementExit.
			if (goal != lastGoal)
			{
				if (goal != null) goal.OnElementEnter();
				if (lastGoal!=null) lastGoal.OnElementExit();
				
				lastGoal = goal;
			}
			
			draggable.MoveTo(ToWorldPointOnCanvas(gesture, canvas, camera), offset, goal);
		}

		public static Vector3 ToWorldPointOnCanvas(Gesture gesture, Canvas canvas, Camera camera)
		{
			// This projects the screen point onto the canvas plane as seen by the camera. The out
			// value is returned even when the call reports no hit.
			RectTransformUtility.ScreenPointToWorldPointInRectangle(canvas.rectTransform(),
				gesture.position, camera, out var position);
			return position;
		}

		private void Finish(Gesture gesture)
		{
			if (lastGoal != null) lastGoal.OnElementExit();
			draggable.OnTouchUp();
			// The goal is looked up again at the release gesture instead of reusing lastGoal.
			draggable.FinishDrag(CheckUiGoal(gesture));
			FireDragModeComplete();
		}

		private IUiDragGoal CheckUiGoal(Gesture gesture)
		{
			// A UI raycast at the finger wins first. Otherwise the search runs over objects
			// touched at the draggable's own world position, not at the finger.
			var componentInUi = gesture.position.GetComponentInUi<IUiDragGoal>();
			if (componentInUi != null) return componentInUi;

			return draggable.transform.position.GetSortedTouchedListByWorldPoint()
				.Select(go => new {go, dragGoal = go.GetComponentInParent<IUiDragGoal>()})
				.Where(a => a.dragGoal != null)
				.OrderBy(a =>
					(a.go.transform.position - draggable.transform.position).magnitude /
					a.dragGoal.AttractionFor(draggable))
				.Select(a => a.dragGoal)
				.FirstOrDefault();
		}

		public override void Abort()
		{
			base.Abort();
			// Abort skips goal exit and FinishDrag and only fires Complete, which DragController
			// answers by going back to its default mode.
			FireDragModeComplete();
		}

		public override void OnTouchUp(Gesture gesture)
		{
			Finish(gesture);
		}


		public override void OnUiTouchUp(Gesture gesture)
		{
			Finish(gesture);
		}
	}
}
