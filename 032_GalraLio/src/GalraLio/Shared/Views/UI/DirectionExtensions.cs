/*
 * Turns EasyTouch swipe directions into Direction flags so they can be tested with & against what
 * a draggable handles. For example, UpLeft gives Up|Left, which matches both Vertical and
 * Horizontal.
 */
using HedgehogTeam.EasyTouch;

namespace GalraLio.Shared.Views.UI
{
    public static class DirectionExtensions
    {
        /// <summary>
        /// Diagonal swipes count as both of their directions; "other" and none as none.
        /// </summary>
        public static Direction ToDirection(this EasyTouch.SwipeDirection swipe)
        {
            switch (swipe)
            {
                case EasyTouch.SwipeDirection.Left: return Direction.Left;
                case EasyTouch.SwipeDirection.Right: return Direction.Right;
                case EasyTouch.SwipeDirection.Up: return Direction.Up;
                case EasyTouch.SwipeDirection.Down: return Direction.Down;
                case EasyTouch.SwipeDirection.UpLeft: return Direction.Up | Direction.Left;
                case EasyTouch.SwipeDirection.UpRight: return Direction.Up | Direction.Right;
                case EasyTouch.SwipeDirection.DownLeft: return Direction.Down | Direction.Left;
                case EasyTouch.SwipeDirection.DownRight: return Direction.Down | Direction.Right;
                // All gives Any, with all four bits set, so it matches every handled direction.
                case EasyTouch.SwipeDirection.All: return Direction.Any;
                default: return Direction.None;
            }
        }
    }
}
