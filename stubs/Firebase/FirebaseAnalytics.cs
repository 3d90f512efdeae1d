// Plain stand-in for Firebase Analytics (Firebase.Analytics): records every event and user property it
// receives (LoggedEvents / UserProperties, readable by tests) and writes them to the console.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Firebase.Analytics
{
    /// <summary>
    /// Nothing is sent to any analytics server. Events and properties stay in memory for the life
    /// of the process, or until ClearRecorded, and are echoed to the console. SetUserId is kept as
    /// an ordinary user property named user_id, so it shows up in UserProperties, rather than being
    /// a separate user id.
    /// </summary>
    public class Parameter
    {
        public string Name { get; }
        public object Value { get; }

        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, double parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public override string ToString()
        {
            return Name + "=" + Value;
        }
    }

    public sealed class LoggedFirebaseEvent
    {
        public string Name { get; }
        public IReadOnlyList<Parameter> Parameters { get; }

        internal LoggedFirebaseEvent(string name, IEnumerable<Parameter> parameters)
        {
            Name = name;
            Parameters = parameters.ToList();
        }

        public override string ToString()
        {
            return Name + (Parameters.Count > 0 ? " {" + string.Join(", ", Parameters) + "}" : "");
        }
    }

    public static class FirebaseAnalytics
    {
        public const string EventAppOpen = "app_open";
        public const string EventLevelUp = "level_up";
        public const string EventTutorialComplete = "tutorial_complete";
        public const string ParameterLevel = "level";

        private static readonly object gate = new object();
        private static readonly List<LoggedFirebaseEvent> loggedEvents = new List<LoggedFirebaseEvent>();
        private static readonly Dictionary<string, string> userProperties = new Dictionary<string, string>();

        /// <summary>Stand-in only: the events received so far, oldest first.</summary>
        public static IReadOnlyList<LoggedFirebaseEvent> LoggedEvents
        {
            get { lock (gate) return loggedEvents.ToList(); }
        }

        /// <summary>Stand-in only: the user properties set so far.</summary>
        public static IReadOnlyDictionary<string, string> UserProperties
        {
            get { lock (gate) return new Dictionary<string, string>(userProperties); }
        }

        /// <summary>Stand-in only: forgets what was recorded.</summary>
        public static void ClearRecorded()
        {
            lock (gate)
            {
                loggedEvents.Clear();
                userProperties.Clear();
            }
        }

        public static void LogEvent(string name)
        {
            Record(name, new Parameter[0]);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Record(name, new[] { new Parameter(parameterName, parameterValue) });
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            Record(name, new[] { new Parameter(parameterName, parameterValue) });
        }

        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
            Record(name, new[] { new Parameter(parameterName, parameterValue) });
        }

        public static void LogEvent(string name, string parameterName, double parameterValue)
        {
            Record(name, new[] { new Parameter(parameterName, parameterValue) });
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Record(name, parameters ?? new Parameter[0]);
        }

        public static void SetUserProperty(string name, string property)
        {
            lock (gate)
            {
                if (property == null)
                {
                    userProperties.Remove(name);
                }
                else
                {
                    userProperties[name] = property;
                }
            }
            Console.WriteLine("[Firebase.Analytics] user property " + name + " = " + (property ?? "(null)"));
        }

        public static void SetUserId(string userId)
        {
            SetUserProperty("user_id", userId);
        }

        private static void Record(string name, IEnumerable<Parameter> parameters)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("An event needs a name", nameof(name));
            }
            var logged = new LoggedFirebaseEvent(name, parameters);
            lock (gate)
            {
                loggedEvents.Add(logged);
            }
            Console.WriteLine("[Firebase.Analytics] " + logged);
        }
    }
}
