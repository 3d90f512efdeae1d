using System;

namespace GalraLio.Shared.Views.UI
{
    /// <summary>
    /// Swipe directions as flags, so a draggable can handle several and a swipe can be matched
    /// against them with &amp;.
    /// </summary>
    [Flags]
    public enum Direction
    {
        None = 0,
        Left = 1,
        Right = 2,
        Up = 4,
        Down = 8,
        Horizontal = Left | Right,
        Vertical = Up | Down,
        Any = Horizontal | Vertical,
    }
}
