using System.Collections.Generic;

namespace Fenradex.Analytics
{
    /// <summary>
    /// The event calls every analytics service takes: game events, with no, one or many
    /// parameters, and in-app purchases.
    /// </summary>
    public interface IAnalyticsEventTracker
    {
        void TrackGameEvent(string eventName);

        void TrackGameEvent(string eventName, string paramName, int param);

        void TrackGameEvent(string eventName, string paramName, string param);

        void TrackGameEvent(string eventName, Dictionary<string, object> parameters);

        void TrackBusinessEvent(string currency, decimal amount, SpendingInfo info, string cartType,
            string receiptInApp, string transactionId);
    }
}
