/*
 * Implements the analytics platform interface by printing each tracked event to the Unity console,
 * with the event text wrapped in green rich-text markup, instead of sending it anywhere.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Fenradex.Analytics;
using UnityEngine;

public class DebugLogAnalyticsPlatform : IAnalyticsPlatform
{
    public void TrackGameEvent(string eventName)
    {
        Debug.Log($"Analytics event: <color=green>{eventName}</color>");
    }

    public void TrackGameEvent(string eventName, string paramName, int param)
    {
        Debug.Log($"Analytics event: <color=green>{eventName} [{paramName} = {param}]</color>");
    }

    public void TrackGameEvent(string eventName, string paramName, string param)
    {
        Debug.Log($"Analytics event: <color=green>{eventName} [{paramName} = {param}]</color>");
    }

    public void TrackGameEvent(string eventName, Dictionary<string, object> parameters)
    {
        // Joins every pair as "key = value, " and then trims the trailing separator, so {a=1, b=x}
        // becomes "a = 1, b = x". An empty dictionary stays "" because its length is below 2.
        string paramsStr = parameters
            .Aggregate<KeyValuePair<string, object>, string, string>("",
                (s, pair) => {
                    return s + $"{pair.Key} = {pair.Value}, ";
                    }, s => s.Length >= 2 ? s.Remove(s.Length - 2, 2) : s);
        Debug.Log($"Analytics event: <color=green>{eventName} [{paramsStr}]</color>");
    }

    public void TrackBusinessEvent(string currency, decimal amount, SpendingInfo info, string cartType, string receiptInApp, string transactionId)
    {
        // Only the spending info, amount and currency are printed. The cart type, receipt and
        // transaction id are ignored.
        Debug.Log(string.Format("Analytics event: <color=green>IAP [item = {0}, price = {1}{2}]</color>", info, amount, currency));
    }

    public Task<bool> InitAsync()
    {
        // Reports success at once, because this platform has no setup work.
        return Task.FromResult(true);
    }
}
