// Plain stand-in for the Unity engine: Input, fed by the host through EngineLoop (PressKey, PressMouseButton,
// SetMousePosition, and the Touches list).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum TouchType { Direct = 0, Indirect = 1, Stylus = 2 }
    public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
        public TouchType type { get; set; }
    }

    public class Input
    {
        private static readonly HashSet<KeyCode> queuedPress = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> releaseNext = new HashSet<KeyCode>();
        internal static Vector3 mousePositionValue;

        /// <summary>Touches reported this frame (stand-in's own: the host fills it before RunFrame).</summary>
        public static readonly List<Touch> Touches = new List<Touch>();

        public static Vector3 mousePosition { get { return mousePositionValue; } }
        public static Vector2 mouseScrollDelta { get; set; }
        public static bool anyKey { get { return held.Count > 0; } }
        public static bool anyKeyDown { get { return down.Count > 0; } }
        public static bool touchSupported { get { return true; } }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool mousePresent { get { return true; } }
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static int touchCount { get { return Touches.Count; } }
        public static Touch[] touches { get { return Touches.ToArray(); } }
        public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Portrait; } }
        /// <summary>
        /// Always empty here, unlike Unity, which gives the characters typed this frame.
        /// </summary>
        public static string inputString { get { return ""; } }
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static bool backButtonLeavesApp { get; set; }

        public static Touch GetTouch(int index) { return Touches[index]; }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
        public static bool GetKey(string name) { return GetKey(Parse(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }

        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        // Unity's default input manager buttons.
        private static KeyCode[] ButtonKeys(string buttonName)
        {
            switch (buttonName)
            {
                case "Cancel": return new[] { KeyCode.Escape, KeyCode.JoystickButton1 };
                case "Submit": return new[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.JoystickButton0 };
                case "Jump": return new[] { KeyCode.Space, KeyCode.JoystickButton3 };
                case "Fire1": return new[] { KeyCode.LeftControl, KeyCode.Mouse0, KeyCode.JoystickButton0 };
                case "Fire2": return new[] { KeyCode.LeftAlt, KeyCode.Mouse1, KeyCode.JoystickButton1 };
                case "Fire3": return new[] { KeyCode.LeftShift, KeyCode.Mouse2, KeyCode.JoystickButton2 };
                default: throw new ArgumentException("Input Button " + buttonName + " is not setup.");
            }
        }

        private static bool AnyOf(string buttonName, HashSet<KeyCode> set)
        {
            foreach (KeyCode k in ButtonKeys(buttonName)) if (set.Contains(k)) return true;
            return false;
        }

        public static bool GetButtonDown(string buttonName) { return AnyOf(buttonName, down); }
        public static bool GetButton(string buttonName) { return AnyOf(buttonName, held); }
        public static bool GetButtonUp(string buttonName) { return AnyOf(buttonName, up); }
        /// <summary>
        /// Returns the raw value with no smoothing, unlike Unity, which eases keyboard axes toward
        /// their target by sensitivity and gravity.
        /// </summary>
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return (held.Contains(KeyCode.RightArrow) || held.Contains(KeyCode.D) ? 1f : 0f) - (held.Contains(KeyCode.LeftArrow) || held.Contains(KeyCode.A) ? 1f : 0f);
                case "Vertical": return (held.Contains(KeyCode.UpArrow) || held.Contains(KeyCode.W) ? 1f : 0f) - (held.Contains(KeyCode.DownArrow) || held.Contains(KeyCode.S) ? 1f : 0f);
                case "Mouse ScrollWheel": return mouseScrollDelta.y;
                // Any other axis, "Mouse X" and "Mouse Y" among them, gives 0 here, while Unity
                // gives mouse movement for those and throws ArgumentException for an axis that is
                // not set up.
                default: return 0f;
            }
        }
        public static void ResetInputAxes() { held.Clear(); down.Clear(); up.Clear(); }

        private static KeyCode Parse(string name)
        {
            if (string.IsNullOrEmpty(name)) return KeyCode.None;
            string n = name.Replace(" ", "");
            if (n == "escape") return KeyCode.Escape;
            if (n == "enter" || n == "return") return KeyCode.Return;
            KeyCode k;
            // An unknown key name gives KeyCode.None, so the string getters return false, where
            // Unity throws ArgumentException.
            return Enum.TryParse(n, true, out k) ? k : KeyCode.None;
        }

        internal static void QueuePress(KeyCode key) { lock (queuedPress) queuedPress.Add(key); }
        internal static void QueueMouse(int button) { QueuePress(KeyCode.Mouse0 + button); }

        /// <summary>
        /// Unlike Unity, a key stays held only one frame: after QueuePress(A), this call makes A
        /// down and held, and the next call moves A to up and out of held.
        /// </summary>
        internal static void BeginFrame()
        {
            up.Clear();
            foreach (KeyCode k in releaseNext) { held.Remove(k); up.Add(k); }
            releaseNext.Clear();
            down.Clear();
            lock (queuedPress)
            {
                foreach (KeyCode k in queuedPress) { down.Add(k); held.Add(k); releaseNext.Add(k); }
                queuedPress.Clear();
            }
        }

        internal static void EndFrame() { }

        internal static void ResetState()
        {
            lock (queuedPress) queuedPress.Clear();
            down.Clear();
            held.Clear();
            up.Clear();
            releaseNext.Clear();
            Touches.Clear();
            mousePositionValue = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
        }
    }
}
