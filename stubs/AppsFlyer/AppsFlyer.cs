// Plain stand-in for the AppsFlyer SDK (global namespace, as the SDK): records what it receives
// (TrackedEvents, for tests) and writes it to the console; nothing is sent anywhere.
using System;
using System.Collections.Generic;
using System.Linq;

public sealed class AppsFlyerTrackedEvent
{
    public string Name { get; }
    public IReadOnlyDictionary<string, string> Values { get; }

    internal AppsFlyerTrackedEvent(string name, Dictionary<string, string> values)
    {
        Name = name;
        Values = values != null ? new Dictionary<string, string>(values) : new Dictionary<string, string>();
    }

    public override string ToString()
    {
        return Name + (Values.Count > 0 ? " {" + string.Join(", ", Values.Select(p => p.Key + "=" + p.Value)) + "}" : "");
    }
}

public static class AppsFlyer
{
    private static readonly object gate = new object();
    private static readonly List<AppsFlyerTrackedEvent> trackedEvents = new List<AppsFlyerTrackedEvent>();

    public static string DevKey { get; private set; }
    public static string AppId { get; private set; }
    public static string CurrencyCode { get; private set; }
    public static bool IsInitialized { get; private set; }

    /// <summary>Stand-in only: the events tracked so far, oldest first.</summary>
    public static IReadOnlyList<AppsFlyerTrackedEvent> TrackedEvents
    {
        get { lock (gate) return trackedEvents.ToList(); }
    }

    /// <summary>Stand-in only: forgets what was recorded.</summary>
    public static void ClearRecorded()
    {
        lock (gate)
        {
            trackedEvents.Clear();
        }
    }

    public static void setAppsFlyerKey(string key)
    {
        DevKey = key;
    }

    public static void setAppID(string appleAppId)
    {
        AppId = appleAppId;
    }

    public static void setCurrencyCode(string currencyCode)
    {
        CurrencyCode = currencyCode;
    }

    public static void init(string devKey, string callbackObject)
    {
        DevKey = devKey;
        IsInitialized = true;
        Console.WriteLine("[AppsFlyer] init (callbacks to " + callbackObject + ")");
    }

    public static void loadConversionData(string callbackObject)
    {
        // No callback reaches the named object in this stub, whereas the SDK sends conversion data
        // back to it.
        Console.WriteLine("[AppsFlyer] conversion data requested for " + callbackObject + ": none (organic install)");
    }

    public static void getConversionData()
    {
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        var tracked = new AppsFlyerTrackedEvent(eventName, eventValues);
        lock (gate)
        {
            trackedEvents.Add(tracked);
        }
        Console.WriteLine("[AppsFlyer] " + tracked);
    }
}
