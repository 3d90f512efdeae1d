// Plain stand-in for the GameAnalytics SDK (GameAnalyticsSDK): records the events it receives
// (RecordedEvents, for tests) and writes them to the console; nothing is sent anywhere.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined = 0,
        Start = 1,
        Complete = 2,
        Fail = 3
    }

    public sealed class GameAnalyticsEvent
    {
        public string Kind { get; }
        public string Name { get; }
        public object Value { get; }

        internal GameAnalyticsEvent(string kind, string name, object value)
        {
            Kind = kind;
            Name = name;
            Value = value;
        }

        public override string ToString()
        {
            return Kind + " " + Name + (Value != null ? " = " + Value : "");
        }
    }

    public static class GameAnalytics
    {
        private static readonly object gate = new object();
        private static readonly List<GameAnalyticsEvent> recordedEvents = new List<GameAnalyticsEvent>();

        public static bool Initialized { get; private set; }

        /// <summary>Stand-in only: the events received so far, oldest first.</summary>
        public static IReadOnlyList<GameAnalyticsEvent> RecordedEvents
        {
            get { lock (gate) return recordedEvents.ToList(); }
        }

        /// <summary>Stand-in only: forgets what was recorded.</summary>
        public static void ClearRecorded()
        {
            lock (gate)
            {
                recordedEvents.Clear();
            }
        }

        public static void Initialize()
        {
            Initialized = true;
            Console.WriteLine("[GameAnalytics] initialized");
        }

        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
        {
            Record(new GameAnalyticsEvent("progression:" + progressionStatus, progression01, null));
        }

        public static void NewDesignEvent(string eventName)
        {
            Record(new GameAnalyticsEvent("design", eventName, null));
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Record(new GameAnalyticsEvent("design", eventName, eventValue));
        }

        /// <summary>
        /// Receipt and signature are ignored here; the real SDK sends them for Google Play receipt
        /// validation.
        /// </summary>
        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId,
            string cartType, string receipt, string signature)
        {
            Record(new GameAnalyticsEvent("business", itemType + ":" + itemId,
                amount + " " + currency + (string.IsNullOrEmpty(cartType) ? "" : " (" + cartType + ")")));
        }

        /// <summary>
        /// Events are kept even before Initialize, unlike the real SDK, which refuses events until
        /// it is initialised.
        /// </summary>
        private static void Record(GameAnalyticsEvent gameEvent)
        {
            // Only an empty name is refused here; the real SDK also rejects event ids that break
            // its format rules.
            if (string.IsNullOrEmpty(gameEvent.Name))
            {
                Console.Error.WriteLine("[GameAnalytics] event without a name dropped (" + gameEvent.Kind + ")");
                return;
            }
            lock (gate)
            {
                recordedEvents.Add(gameEvent);
            }
            Console.WriteLine("[GameAnalytics] " + gameEvent);
        }
    }
}
