// Plain stand-in for EasyTouch (namespace HedgehogTeam.EasyTouch): the static gesture events the game subscribes
// to. There is no touch input, so they are raised only when something calls EasyTouch.Raise.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    /// <summary>
    /// Declares only the gesture events the game subscribes to. A gesture typed None, double tap,
    /// long tap, long tap end, swipe start, swipe, swipe end, pinch, pinch end or twist end matches
    /// no case in Raise and reaches no one, though the library has events for these gestures.
    /// </summary>
    public class EasyTouch : MonoBehaviour
    {
        public enum EvtType
        {
            None,
            On_TouchStart,
            On_TouchDown,
            On_TouchUp,
            On_SimpleTap,
            On_DoubleTap,
            On_LongTapStart,
            On_LongTap,
            On_LongTapEnd,
            On_DragStart,
            On_Drag,
            On_DragEnd,
            On_SwipeStart,
            On_Swipe,
            On_SwipeEnd,
            On_Twist,
            On_TwistEnd,
            On_Pinch,
            On_PinchIn,
            On_PinchOut,
            On_PinchEnd,
            On_OverUIElement,
            On_UIElementTouchUp
        }

        public enum SwipeDirection
        {
            None,
            Left,
            Right,
            Up,
            Down,
            UpLeft,
            UpRight,
            DownLeft,
            DownRight,
            Other,
            All
        }

        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchDownHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);
        public delegate void SimpleTapHandler(Gesture gesture);
        public delegate void LongTapStartHandler(Gesture gesture);
        public delegate void DragStartHandler(Gesture gesture);
        public delegate void DragHandler(Gesture gesture);
        public delegate void DragEndHandler(Gesture gesture);
        public delegate void PinchInHandler(Gesture gesture);
        public delegate void PinchOutHandler(Gesture gesture);
        public delegate void TwistHandler(Gesture gesture);
        public delegate void OverUIElementHandler(Gesture gesture);
        public delegate void UIElementTouchUpHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event TouchDownHandler On_TouchDown;
        public static event TouchUpHandler On_TouchUp;
        public static event SimpleTapHandler On_SimpleTap;
        public static event LongTapStartHandler On_LongTapStart;
        public static event DragStartHandler On_DragStart;
        public static event DragHandler On_Drag;
        public static event DragEndHandler On_DragEnd;
        public static event PinchInHandler On_PinchIn;
        public static event PinchOutHandler On_PinchOut;
        public static event TwistHandler On_Twist;
        public static event OverUIElementHandler On_OverUIElement;
        public static event UIElementTouchUpHandler On_UIElementTouchUp;

        /// <summary>Raises the event of the gesture's type to its subscribers (for a host or a test simulating input).</summary>
        public static void Raise(Gesture gesture)
        {
            if (gesture == null) return;
            switch (gesture.type)
            {
                case EvtType.On_TouchStart: On_TouchStart?.Invoke(gesture); break;
                case EvtType.On_TouchDown: On_TouchDown?.Invoke(gesture); break;
                case EvtType.On_TouchUp: On_TouchUp?.Invoke(gesture); break;
                case EvtType.On_SimpleTap: On_SimpleTap?.Invoke(gesture); break;
                case EvtType.On_LongTapStart: On_LongTapStart?.Invoke(gesture); break;
                case EvtType.On_DragStart: On_DragStart?.Invoke(gesture); break;
                case EvtType.On_Drag: On_Drag?.Invoke(gesture); break;
                case EvtType.On_DragEnd: On_DragEnd?.Invoke(gesture); break;
                case EvtType.On_PinchIn: On_PinchIn?.Invoke(gesture); break;
                case EvtType.On_PinchOut: On_PinchOut?.Invoke(gesture); break;
                case EvtType.On_Twist: On_Twist?.Invoke(gesture); break;
                case EvtType.On_OverUIElement: On_OverUIElement?.Invoke(gesture); break;
                case EvtType.On_UIElementTouchUp: On_UIElementTouchUp?.Invoke(gesture); break;
            }
        }
    }
}
