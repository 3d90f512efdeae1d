using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Fenradex.Analytics
{
    /// <summary>
    /// Sends each event to every registered platform. A platform that throws is logged and
    /// skipped, so the others still get the event.
    /// </summary>
    public sealed class AnalyticsService : IAnalytics, IAnalyticsPlatformRegistry
    {
        private readonly List<IAnalyticsPlatform> platforms = new List<IAnalyticsPlatform>();

        private Task initTask;

        public IReadOnlyList<IAnalyticsPlatform> Platforms => platforms;

        /// <summary>
        /// A platform registered after Init is started at once.
        /// </summary>
        public void RegisterPlatform(IAnalyticsPlatform platform)
        {
            if (platform == null)
            {
                throw new ArgumentNullException(nameof(platform));
            }

            if (platforms.Contains(platform))
            {
                return;
            }

            platforms.Add(platform);

            if (initTask != null)
            {
                InitPlatform(platform);
            }
        }

        /// <summary>
        /// Runs once: later calls return the same task. A platform that fails to start is logged and
        /// does not hold the others back.
        /// </summary>
        public Task Init()
        {
            if (initTask == null)
            {
                initTask = Task.WhenAll(platforms.ToList().Select(InitPlatform));
            }

            return initTask;
        }

        public void TrackGameEvent(string eventName)
        {
            ForEachPlatform(platform => platform.TrackGameEvent(eventName));
        }

        public void TrackGameEvent(string eventName, string paramName, int param)
        {
            ForEachPlatform(platform => platform.TrackGameEvent(eventName, paramName, param));
        }

        public void TrackGameEvent(string eventName, string paramName, string param)
        {
            ForEachPlatform(platform => platform.TrackGameEvent(eventName, paramName, param));
        }

        /// <summary>
        /// Each platform gets its own copy of the parameters, so one that changes them does not
        /// change what the next one receives.
        /// </summary>
        public void TrackGameEvent(string eventName, Dictionary<string, object> parameters)
        {
            ForEachPlatform(platform => platform.TrackGameEvent(eventName,
                parameters != null ? new Dictionary<string, object>(parameters) : new Dictionary<string, object>()));
        }

        public void TrackBusinessEvent(string currency, decimal amount, SpendingInfo info, string cartType,
            string receiptInApp, string transactionId)
        {
            ForEachPlatform(platform =>
                platform.TrackBusinessEvent(currency, amount, info, cartType, receiptInApp, transactionId));
        }

        private void ForEachPlatform(Action<IAnalyticsPlatform> action)
        {
            foreach (var platform in platforms.ToList())
            {
                try
                {
                    action(platform);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static async Task<bool> InitPlatform(IAnalyticsPlatform platform)
        {
            try
            {
                var ready = await platform.InitAsync();
                if (!ready)
                {
                    Debug.LogWarning($"Analytics platform {platform.GetType().Name} did not start");
                }

                return ready;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }
    }
}
