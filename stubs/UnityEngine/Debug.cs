// Plain stand-in for the Unity engine: Debug logging to the console (errors to stderr), and UnityException.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's Debug logging: each message is formatted and passed to Write, which first
    /// raises MessageLogged and then prints to the console only when its severity passes
    /// ConsoleLevel, with errors, assertions and exceptions going to stderr.
    /// </summary>
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }

    public interface ILogger : ILogHandler
    {
        ILogHandler logHandler { get; set; }
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
        void Log(LogType logType, object message);
        void Log(object message);
        void LogWarning(string tag, object message);
        void LogError(string tag, object message);
    }

    public class Logger : ILogger
    {
        public Logger(ILogHandler logHandler) { this.logHandler = logHandler; logEnabled = true; filterLogType = LogType.Log; }
        public ILogHandler logHandler { get; set; }
        public bool logEnabled { get; set; }
        public LogType filterLogType { get; set; }
        /// <summary>
        /// Unlike Unity's Logger, filterLogType is never checked here, so every type is passed on
        /// whenever logEnabled is set.
        /// </summary>
        public void LogFormat(LogType logType, Object context, string format, params object[] args) { if (logEnabled) logHandler.LogFormat(logType, context, format, args); }
        public void LogException(Exception exception, Object context) { if (logEnabled) logHandler.LogException(exception, context); }
        public void Log(LogType logType, object message) { LogFormat(logType, null, "{0}", message); }
        public void Log(object message) { Log(LogType.Log, message); }
        public void LogWarning(string tag, object message) { Log(LogType.Warning, tag + ": " + message); }
        public void LogError(string tag, object message) { Log(LogType.Error, tag + ": " + message); }
    }

    internal sealed class ConsoleLogHandler : ILogHandler
    {
        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            string text = args == null || args.Length == 0 ? format : string.Format(format, args);
            Debug.Write(logType, text);
        }

        public void LogException(Exception exception, Object context) { Debug.Write(LogType.Exception, exception == null ? "null" : exception.ToString()); }
    }

    public static class Debug
    {
        /// <summary>Least severe type written to the console (stand-in's own setting): Log (all, default), Warning, or Error (errors only).</summary>
        public static LogType ConsoleLevel = LogType.Log;
        /// <summary>Raised for every message (stand-in's own hook for hosts and tests).</summary>
        public static event Action<LogType, string> MessageLogged;

        public static ILogger unityLogger { get; } = new Logger(new ConsoleLogHandler());
        public static ILogger logger { get { return unityLogger; } }
        /// <summary>
        /// Fixed to true here, whereas Unity gives false in a release player.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static bool developerConsoleVisible { get; set; }

        private static int Rank(LogType t) { return t == LogType.Log ? 3 : t == LogType.Warning ? 2 : 1; }

        internal static void Write(LogType type, string text)
        {
            Action<LogType, string> h = MessageLogged;
            if (h != null) h(type, text);
            if (Rank(type) > Rank(ConsoleLevel)) return;
            if (Rank(type) == 1) Console.Error.WriteLine("[" + type + "] " + text);
            else Console.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
        }

        private static string Str(object message) { return message == null ? "Null" : message.ToString(); }

        /// <summary>
        /// These methods call Write directly instead of going through unityLogger as Unity does, so
        /// replacing or disabling unityLogger does not affect them, and the context argument is
        /// ignored.
        /// </summary>
        public static void Log(object message) { Write(LogType.Log, Str(message)); }
        public static void Log(object message, Object context) { Write(LogType.Log, Str(message)); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogFormat(Object context, string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, Str(message)); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, Str(message)); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, Str(message)); }
        public static void LogError(object message, Object context) { Write(LogType.Error, Str(message)); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception == null ? "null" : exception.ToString()); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void LogAssertion(object message) { Write(LogType.Assert, Str(message)); }

        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, Str(message)); }
        public static void Assert(bool condition, string message) { if (!condition) Write(LogType.Assert, message); }
        public static void Assert(bool condition, object message, Object context) { if (!condition) Write(LogType.Assert, Str(message)); }
        public static void AssertFormat(bool condition, string format, params object[] args) { if (!condition) Write(LogType.Assert, string.Format(format, args)); }

        /// <summary>
        /// Empty here, whereas Unity pauses the editor on Break and draws lines in the Scene view.
        /// </summary>
        public static void Break() { }
        public static void ClearDeveloperConsole() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception inner) : base(message, inner) { }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException() { }
        public MissingReferenceException(string message) : base(message) { }
    }

    public class MissingComponentException : Exception
    {
        public MissingComponentException() { }
        public MissingComponentException(string message) : base(message) { }
    }
}
