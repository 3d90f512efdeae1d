/*
 * Two Strange signals; DragController dispatches the payload-free one on every touch start.
 */
using HedgehogTeam.EasyTouch;
using strange.extensions.signal.impl;

namespace GalraLio.Shared.Dragging
{
	public class UserTouchedScreen : Signal<Gesture>{}

	public class UserTappedOnScreen : Signal { }
}
