/*
 * Describes one play session: its number, its Id, its start time, and totals carried over from
 * earlier sessions. Durations are computed live from UtcNow. Ad-watch totals add this session's
 * counter to the earlier total.
 */
using System;

namespace LanvoVel.FrameClient.Shared.Utils.Session {
    public sealed class SessionDate {
        public readonly int SessionNumber;
        public readonly string SessionId;

        private readonly DateTime startSessionTime;
        private readonly TimeSpan previousSessionsDuration;
        private readonly int totalAddWatched;

        public TimeSpan SessionDuration() {
            // startSessionTime is subtracted from UtcNow, so it must be a UTC value for the
            // duration to be correct.
            return DateTime.UtcNow - this.startSessionTime;
        }

        public TimeSpan AllSessionsDuration() {
            return this.previousSessionsDuration.Add(this.SessionDuration());
        }

        public int SessionAddWatched { get; set; }

        /// <summary>
        /// For example, 12 earlier views plus 3 in this session give a total of 15.
        /// </summary>
        public int TotalAddWatched => this.totalAddWatched + this.SessionAddWatched;

        public SessionDate(int sessionNumber, string sessionId, int totalAddWatched, DateTime startSessionTime, TimeSpan previousSessionsDuration) {
            this.SessionNumber = sessionNumber;
            this.SessionId = sessionId;
            this.SessionAddWatched = 0;
            this.totalAddWatched = totalAddWatched;
            this.startSessionTime = startSessionTime;
            this.previousSessionsDuration = previousSessionsDuration;
        }
    }
}
