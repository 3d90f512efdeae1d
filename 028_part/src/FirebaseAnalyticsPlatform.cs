/*
 * Forwards game analytics events to Firebase Analytics by turning each tracking overload into a
 * Firebase LogEvent call. Every TrackGameEvent overload first checks the shared inited flag and
 * returns without logging when it is false. InitAsync logs an app-open event and sets that flag.
 * Business events and the synchronous Init are accepted but send nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenradex.Analytics;
using Firebase.Analytics;
using UnityEngine;

public class FirebaseAnalyticsPlatform : IAnalyticsPlatform
{
    /// <summary>
    /// This gate is read by every TrackGameEvent overload. It starts as true and InitAsync sets it
    /// to true again.
    /// </summary>
    private       bool inited = true;

    public void TrackGameEvent(string eventName)
    {
        if (!inited)
        {
            return;
        }

        FirebaseAnalytics.LogEvent(eventName);
    }

    public void TrackGameEvent(string eventName, string paramName, int param)
    {
        if (!inited)
        {
            return;
        }

        FirebaseAnalytics.LogEvent(eventName, paramName, param);

        // An unlocked miner is also reported as Firebase's standard level-up event. For example,
        // MinerUnlocked with param 4 logs MinerUnlocked and then a level-up event with level 4.
        switch (eventName)
        {
            case "MinerUnlocked":
                FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLevelUp, 
                                           new Parameter(FirebaseAnalytics.ParameterLevel, param));
                break;
        }
    }

    public void TrackGameEvent(string eventName, string paramName, string param)
    {
        if (!inited)
        {
            return;
        }

        FirebaseAnalytics.LogEvent(eventName, paramName, param);
    }

    public void TrackGameEvent(string                eventName,
                               Dictionary<string, object> parameters)
    {
        if (!inited)
        {
            return;
        }

        // Each dictionary entry becomes a Firebase Parameter chosen by the value's runtime type.
        // Values of any other type, such as bool, are sent as their ToString text.
        var firebaseParams = parameters.Select(pair =>
                                               {
                                                   switch (pair.Value)
                                                   {
                                                       case long longValue:
                                                           return new Parameter(pair.Key, longValue);
                                                       case int intValue:
                                                           return new Parameter(pair.Key, intValue);
                                                       // Decimal amounts are cast to double before sending,
                                                       // so very precise values may be rounded.
                                                       case decimal decimalValue:
                                                           return new Parameter(pair.Key, (double) decimalValue);
                                                       case double doubleValue:
                                                           return new Parameter(pair.Key, doubleValue);
                                                       case float floatValue:
                                                           return new Parameter(pair.Key, floatValue);
                                                       case string stringValue:
                                                           return new Parameter(pair.Key, stringValue);
                                                       default:
                                                           return new Parameter(pair.Key, pair.Value.ToString());
                                                   }
                                               }).ToArray();

        FirebaseAnalytics.LogEvent(eventName, firebaseParams);
    }

    /// <summary>
    /// Purchase details are accepted here but not forwarded to Firebase.
    /// </summary>
    public void TrackBusinessEvent(string          currency, decimal amount, SpendingInfo info, string cartType,
                                   string          receiptInApp, string     transactionId)
    {
    }

    public void Init()
    {
    }

    /// <summary>
    /// The method contains no await, so it completes synchronously. An exception from Firebase is
    /// written to the Unity log instead of being rethrown, and true is returned in either case.
    /// </summary>
    public async Task<bool> InitAsync()
    {
        try
        {
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAppOpen);
            inited = true;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }

        return true;
    }
}
