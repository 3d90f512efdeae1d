/*
 * Wraps a TypedDraggable inside a PooledScrollRect. Scrolling is turned off while the child is
 * dragged and back on when the drag ends. Each LateUpdate places the child using OffsetStrategy
 * and the wrapper's scroll-adjusted vertical position. SetOptions binds new options, clears the
 * previous options' link to the draggable and sets the new link.
 */
using JetBrains.Annotations;
using GalraLio.Shared.Utils;
using UnityEngine;

namespace GalraLio.Shared.Views.UI
{
	public class DraggableItemWrapper : MonoBehaviour
	{
		public OffsetStrategy OffsetStrategy { get; set; }
		public int RealNumber;
		public RectTransform Content;
		public float Radius { get; set; }

		private Transform wrappedObject;
		private TypedDraggable draggable;
		private TypedDraggableOptions options;
		private PooledScrollRect pooledScrollRect;

		[UsedImplicitly]
		public void Awake()
		{
			pooledScrollRect = GetComponentInParent<PooledScrollRect>();
		}

		public void Start()
		{
			// If no TypedDraggable child exists, the next line throws.
			draggable = GetComponentInChildren<TypedDraggable>();
			wrappedObject = draggable.transform;
			draggable.DragStarted += TurnOffScroll;
			draggable.DragOver += TurnOnScroll;
		}

		private void TurnOnScroll(IUiDragGoal uiDragGoal)
		{
			pooledScrollRect.EnableScroll = true;
		}

		private void TurnOffScroll()
		{
			pooledScrollRect.EnableScroll = false;
		}

		public void LateUpdate()
		{
			// The unity-null check also covers a destroyed child. Positioning pauses during a drag
			// so it does not override the element's drag movement.
			if (!draggable || draggable.IsDragging) return;

			// The content's scroll position plus this wrapper's local y gives the value the
			// strategy maps to an offset.
			var yCorrected = Content.anchoredPosition.y + transform.localPosition.y;

			// OffsetStrategy must be set before the first LateUpdate with an idle child, or this
			// throws.
			wrappedObject.localPosition = OffsetStrategy.GetOffsetAt(yCorrected);
		}

		public void SetOptions(TypedDraggableOptions options)
		{
			// The old options lose their Draggable reference before this wrapper binds new ones.
			if (this.options != null)
			{
				this.options.Draggable = null;
			}

			this.options = options;
			
			// The child is looked up again here because SetOptions may run before Start has cached
			// it.
			draggable = GetComponentInChildren<TypedDraggable>();
			draggable.AnimateSelf = options.AnimateSelf;
			draggable.Init(options);
			draggable.CanBeDragged = options.Enabled && options.CanBeDraggged;
			this.options.Draggable = draggable;
		}
	}

	/// <summary>
	/// Keeps the child at the wrapper's origin regardless of position.
	/// </summary>
	class NoOffsetStrategy : OffsetStrategy
	{
		public override Vector3 GetOffsetAt(float myY)
		{
			return Vector3.zero;
		}
	}
}
