// Plain stand-in for the Unity engine: Gizmos, GUI, WWW, AndroidJava*, SystemInfo, Handheld (nothing to draw;
// no Android VM: Java calls fail as they would off-device).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        /// <summary>
        /// Every draw call here is empty, unlike Unity, which draws gizmos in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    public class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }

        /// <summary>No GUI is drawn or dragged: returns the value as given, clamped to the range.</summary>
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            return Mathf.Clamp(value, Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue));
        }

        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue)
        {
            return Mathf.Clamp(value, Math.Min(topValue, bottomValue), Math.Max(topValue, bottomValue));
        }

        public static void Label(Rect position, string text) { }
        /// <summary>
        /// Always false here, so code behind a button never runs, while Unity returns true on the
        /// frame the button is clicked.
        /// </summary>
        public static bool Button(Rect position, string text) { return false; }
        public static void Box(Rect position, string text) { }
    }

    public class WWW : IDisposable
    {
        public static string EscapeURL(string s) { return EscapeURL(s, System.Text.Encoding.UTF8); }

        /// <summary>Form-URL encoding as Unity's WWW.EscapeURL (spaces become '+').</summary>
        public static string EscapeURL(string s, System.Text.Encoding e)
        {
            if (s == null) return null;
            if (s.Length == 0) return "";
            return System.Web.HttpUtility.UrlEncode(s, e);
        }

        public static string UnEscapeURL(string s) { return s == null ? null : System.Web.HttpUtility.UrlDecode(s); }
        public void Dispose() { }
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    /// <summary>There is no Java VM here: every call throws AndroidJavaException, as Unity does off Android.</summary>
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        protected static Exception NoVm(string what) { return new AndroidJavaException("No Android Java VM: " + what); }

        public void Call(string methodName, params object[] args) { throw NoVm(className + "." + methodName); }
        public T Call<T>(string methodName, params object[] args) { throw NoVm(className + "." + methodName); }
        public void CallStatic(string methodName, params object[] args) { throw NoVm(className + "." + methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { throw NoVm(className + "." + methodName); }
        public T Get<T>(string fieldName) { throw NoVm(className + "." + fieldName); }
        public void Set<T>(string fieldName, T val) { throw NoVm(className + "." + fieldName); }
        public T GetStatic<T>(string fieldName) { throw NoVm(className + "." + fieldName); }
        public void SetStatic<T>(string fieldName, T val) { throw NoVm(className + "." + fieldName); }
        public IntPtr GetRawObject() { return IntPtr.Zero; }
        public IntPtr GetRawClass() { return IntPtr.Zero; }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterfaceName;
        public AndroidJavaProxy(string javaInterface) { javaInterfaceName = javaInterface; }
    }

    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

    public sealed class SystemInfo
    {
        public const string unsupportedIdentifier = "n/a";
        /// <summary>Stable per data folder: a GUID kept in the data directory.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string path = System.IO.Path.Combine(Application.DataDirectory, "device-id.txt");
                if (System.IO.File.Exists(path)) return System.IO.File.ReadAllText(path).Trim();
                string id = Guid.NewGuid().ToString("N");
                System.IO.File.WriteAllText(path, id);
                return id;
            }
        }
        public static string deviceModel { get { return "PC"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        /// <summary>
        /// Taken from the GC's total available memory, which can be a container limit, where Unity
        /// reports the device's physical memory.
        /// </summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static int graphicsMemorySize { get { return 0; } }
        public static bool supportsVibration { get { return false; } }
    }

    public class Handheld
    {
        public static void Vibrate() { }
    }
}
