using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Fenradex.Analytics;
using GalraLio.PlayFabCustom;

namespace GalraLio.PowerMiners.Analytics.PlayFabPlatform
{
    /// <summary>
    /// Writes every event as a PlayFab player event, parameters as text fields. Events sent before
    /// the player is logged in to PlayFab are dropped by PlayFabAsync.
    /// </summary>
    public sealed class PlayFabAnalyticsPlatform : IAnalyticsPlatform
    {
        public void TrackGameEvent(string eventName)
        {
            PlayFabAsync.LogEvent(eventName);
        }

        public void TrackGameEvent(string eventName, string paramName, int param)
        {
            PlayFabAsync.LogEvent(eventName, (paramName, param.ToString(CultureInfo.InvariantCulture)));
        }

        public void TrackGameEvent(string eventName, string paramName, string param)
        {
            PlayFabAsync.LogEvent(eventName, (paramName, param));
        }

        public void TrackGameEvent(string eventName, Dictionary<string, object> parameters)
        {
            PlayFabAsync.LogEvent(eventName, parameters
                .Select(pair => (pair.Key, ToText(pair.Value)))
                .ToArray());
        }

        /// <summary>
        /// The receipt is not sent: purchases are checked by the validator, not here.
        /// </summary>
        public void TrackBusinessEvent(string currency, decimal amount, SpendingInfo info, string cartType,
            string receiptInApp, string transactionId)
        {
            PlayFabAsync.LogEvent("InAppPurchase",
                ("currency", currency),
                ("amount", amount.ToString(CultureInfo.InvariantCulture)),
                ("itemType", info?.ItemType),
                ("itemId", info?.ItemId),
                ("cartType", cartType),
                ("transactionId", transactionId));
        }

        public Task<bool> InitAsync()
        {
            return Task.FromResult(true);
        }

        private static string ToText(object value)
        {
            return value is IFormattable formattable
                ? formattable.ToString(null, CultureInfo.InvariantCulture)
                : value?.ToString();
        }
    }
}
