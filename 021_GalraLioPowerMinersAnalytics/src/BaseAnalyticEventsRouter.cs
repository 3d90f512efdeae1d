/*
 * Builds the shared analytics fields that each derived router copies before adding its own keys.
 * GetBaseEvents reads the injected time provider, session cookie, mines manager and wallet. It
 * adds session fields only when session data exists, and miner fields only when at least one mine
 * exists. The miner helpers count each miner as a power of two of its level, so the sum compares
 * directly with 2 raised to a mine's merge cap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenradex.Analytics.EventRouters;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners;
using LanvoVel.FrameClient.Shared.Utils.Session;

namespace GalraLio.PowerMiners.Analytics
{
    internal abstract class BaseAnalyticEventsRouter : AnalyticEventsRouter
    {
        [Inject]
        public IMinesManager MinesManager { protected get; set; }

        [Inject]
        public ISessionCookie SessionCookie { private get; set; }

        [Inject]
        public ITimeProvider TimeProvider { private get; set; }

        [Inject]
        public IWallet Wallet { protected get; set; }

        /// <summary>
        /// Add is used, so each key is written once here. Callers copy the result before setting
        /// their own keys by indexer. The PST field is UTC shifted by a fixed eight hours, with no
        /// daylight saving adjustment.
        /// </summary>
        protected IDictionary<string, object> GetBaseEvents()
        {
            var events = new Dictionary<string, object>();
            var timeInCurrentTimeZone = TimeProvider.CurrentTime.ToLocalTime();
            events.Add("clientTimestamp", timeInCurrentTimeZone);
            events.Add("clientTimeZone", TimeProvider.CurrentTimeZone.GetUtcOffset(timeInCurrentTimeZone));
            events.Add("clientTimeStampPST", timeInCurrentTimeZone.ToUniversalTime().Add(TimeSpan.FromHours(-8)));

            var sessionData = SessionCookie.GetSessionData();
            if (sessionData != null)
            {
                events.Add("sessionNumber", sessionData.SessionNumber);
                events.Add("sessionId", sessionData.SessionId);
                events.Add("sessionPlaytime", (long) sessionData.SessionDuration().TotalSeconds);
                events.Add("totalPlaytime", (long) sessionData.AllSessionsDuration().TotalSeconds);
                events.Add("sessionAddWatched", sessionData.SessionAddWatched);
                events.Add("TotalAddWatched", sessionData.TotalAddWatched);
            }

            var lastMine = MinesManager.GetAllMines().LastOrDefault();
            if (lastMine != null)
            {
                // Progression counts only the last mine's miners, while the max level scans all
                // mines. The to-max value below uses the last mine's own cap, not that maximum.
                var minersProgression = GetMinersProgression(new[] {lastMine});
                var maxMinerLevel = GetMaxMinerLevel(MinesManager.GetAllMines());
                events.Add("minerLevelCounter", minersProgression);
                events.Add("maxMinerLvl", maxMinerLevel);
                events.Add("minerLevelCounterToMax", GetMergeProgression(minersProgression, lastMine.MergedMaximum));
            }

            events.Add("totalGemsSpent", (double) Wallet.GetAccount(CurrencyType.Gems).Spent);
            return events;
        }

        protected long GetMinersProgression(IEnumerable<Mine> mines)
        {
            // A miner of level L counts as 2^(L-1) level-one miners, and a level of 0 or below
            // counts as 1. For levels 1, 3 and 3 the sum is 1 + 4 + 4 = 9.
            return mines.SelectMany(mine => mine.Miners).Sum(miner => (long) Math.Pow(2.0, Math.Max(0, miner.Level - 1)));
        }

        private int GetMaxMinerLevel(IEnumerable<Mine> mines)
        {
            // Returns 0 when there are no mines.
            return mines.OrderByDescending(t => t.MergedMaximum).FirstOrDefault()?.MergedMaximum ?? 0;
        }

        protected long GetMergeProgression(long minersProgression, int maxMinerLevel)
        {
            // With a cap of 4 and a progression of 9, this gives 16 - 9 = 7.
            return (long) Math.Pow(2.0, maxMinerLevel) - minersProgression;
        }
    }
}
