/*
 * Forwards a chosen set of game and purchase events to the AppsFlyer SDK, and drops any event name
 * not listed in a switch. Parameter values are converted to strings. Several events also send a
 * second event with no parameters, whose name includes a parameter value. The single-pair
 * overloads wrap their pair in a dictionary and hand it to the dictionary overload. InitAsync sets
 * up the SDK and requests conversion data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Fenradex.Analytics;
using UnityEngine;

namespace GalraLio.PowerMiners.Analytics.AppsFlyerPlatform
{
public class AppsFlyerPlatform : IAnalyticsPlatform, IAnalyticsEventTracker
{
    private static readonly string devKey = "YOUR_APPSFLYER_DEV_KEY";
    private static readonly string appId = "YOUR_APP_ID";

    /// <summary>
    /// Shared map that is never filled here; it is passed as the parameters of events that carry no
    /// data.
    /// </summary>
    private Dictionary<string, string> empty = new Dictionary<string, string>();

    public void TrackGameEvent(string eventName)
    {
        switch (eventName)
        {
            case "MineTutFinished":
            case "TownTutFinished":
                AppsFlyer.trackRichEvent(eventName, empty);
                break;
        }
    }

    public void TrackGameEvent(string eventName, string paramName, int param)
    {
        TrackGameEvent(eventName, new Dictionary<string, object> { {paramName, param} });
    }

    public void TrackGameEvent(string eventName, string paramName, string param)
    {
        TrackGameEvent(eventName, new Dictionary<string, object> { {paramName, param} });
    }

    public void TrackGameEvent(string eventName, Dictionary<string, object> parameters)
    {
        switch (eventName)
        {
            case "BuildingConstructed":
                // Every parameter value is stringified with ToString, so a null value throws here.
                AppsFlyer.trackRichEvent(eventName, parameters.ToDictionary(pair => pair.Key, pair => pair.Value.ToString()));

                // Only a boxed bool true matches, and the string "true" does not. A missing key
                // throws. For example, townNumber 2 and name "Mine" give "BuildingCompleted2Mine".
                if (Equals(true, parameters["isLastStage"]))
                    AppsFlyer.trackRichEvent($"BuildingCompleted{parameters["townNumber"]}{parameters["name"]}", empty);
                break;

            case "AdWatched":
                // The cast requires placement to be a string. Every other parameter of this event
                // is left out.
                AppsFlyer.trackRichEvent(eventName, new Dictionary<string, string> { { "placement", (string) parameters["placement"] } });
                break;

            case "TownCompleted":
                AppsFlyer.trackRichEvent(eventName, parameters.ToDictionary(pair => pair.Key, pair => pair.Value.ToString()));
                // The 00 format pads an integer to two digits, so index 3 gives "TownCompleted03".
                AppsFlyer.trackRichEvent($"TownCompleted{parameters["index"]:00}", empty);
                break;

            case "MinerUnlocked":
                AppsFlyer.trackRichEvent(eventName, parameters.ToDictionary(pair => pair.Key, pair => pair.Value.ToString()));
                AppsFlyer.trackRichEvent($"MinerUnlocked{parameters["level"]:00}", empty);
                break;
        }
    }

    public void TrackBusinessEvent(
        string currency,
        decimal amount,
        SpendingInfo info,
        string cartType,
        string receiptInApp,
        string transactionId)
    {
        // The invariant culture makes a revenue of 9.99 always go out as "9.99", never "9,99".
        var purchaseEvent = new Dictionary<string, string>(8)
        {
            { "af_currency", currency },
            { "af_revenue", amount.ToString(CultureInfo.InvariantCulture) },
            { "af_quantity", "1" },
            { "af_content_type", info.ItemType },
            { "af_content_id", info.ItemId },
            { "af_receipt_id", transactionId }
        };
        
        // The currency code is set on the SDK before the purchase event is sent.
        AppsFlyer.setCurrencyCode(currency);
        AppsFlyer.trackRichEvent("af_purchase", purchaseEvent);
    }

    public Task<bool> InitAsync()
    {
        try
        {
            // The key and app ID are set before init, and conversion data is only requested after
            // init.
            AppsFlyer.setAppsFlyerKey(devKey);
            AppsFlyer.setAppID(appId);
            AppsFlyer.init(devKey, "AppsFlyerTrackerCallbacks");
            AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks");
            AppsFlyer.getConversionData();
        }
        catch(Exception e)
        {
            // A failure is only logged. The task still returns true, so callers cannot tell that
            // setup failed.
            Debug.LogException(e);
        }

        return Task.FromResult(true);
    }
}
}
