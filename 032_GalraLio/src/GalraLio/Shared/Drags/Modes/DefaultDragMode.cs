/*
 * Mode with only the base no-op handlers; DragController falls back to it.
 */
using GalraLio.Shared.Dragging;
using GalraLio.Shared.Views.UI;

namespace GalraLio.Shared.Drags.Modes
{
	public class DefaultDragMode : DragMode
	{
	}
}
